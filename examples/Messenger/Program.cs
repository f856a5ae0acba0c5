// Usage: dotnet run --project examples/Messenger -- DEPT USER, then type lines to send them.
#region Using directives

using System;

using BravoTo.DataModel;
using DorroVik;

#endregion

/// <summary>
/// Each typed line is sent as Data under args[0] and args[1], which are read only at the first
/// send, so missing arguments throw there rather than at start.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        CBravoTo client = new CBravoTo();
        client.ActUpdated += (sender, e) =>
            Console.WriteLine(e.MessageData.Dept + "/" + e.MessageData.User + ": " + e.MessageData.Data);

        bool reached = client.ClientEnter(new LANNEVELClientInfo());
        string line;
        // The loop ends at end of input, when ReadLine gives null, or as soon as any call returns
        // false.
        while (reached && (line = Console.ReadLine()) != null)
        {
            reached = client.SendMessage(new BravoToData { Dept = args[0], User = args[1], Data = line });
        }
        // ClientLeave runs only after a normal end of input, never after a failed call.
        if (!reached)
        {
            Console.WriteLine("The message service could not be reached.");
            return;
        }
        client.ClientLeave(new LANNEVELClientInfo());
    }
}
