// A stand-in for the message server, which is not part of this project: it keeps the callback
// of each session that entered and pushes every message it gets to all of them.
#region Using directives

using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;

using BravoTo.DataModel;

#endregion

[ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, ConcurrencyMode = ConcurrencyMode.Multiple)]
public class MessageService : IMessageService
{
    private readonly Dictionary<string, IMessageServiceCallback> m_callbacks = new Dictionary<string, IMessageServiceCallback>();

    public void ClientEnter(LANNEVELClientInfo clientInfo)
    {
        Console.WriteLine("ClientEnter");
        lock (m_callbacks)
        {
            m_callbacks[OperationContext.Current.SessionId] = OperationContext.Current.GetCallbackChannel<IMessageServiceCallback>();
        }
    }

    public void ClientLeave(LANNEVELClientInfo clientInfo)
    {
        Console.WriteLine("ClientLeave");
        lock (m_callbacks)
        {
            m_callbacks.Remove(OperationContext.Current.SessionId);
        }
    }

    public void SendMessage(BravoToData messageData)
    {
        Console.WriteLine("SendMessage from " + messageData.Dept + "/" + messageData.User);
        KeyValuePair<string, IMessageServiceCallback>[] callbacks;
        lock (m_callbacks)
        {
            callbacks = m_callbacks.ToArray();
        }
        foreach (KeyValuePair<string, IMessageServiceCallback> callback in callbacks)
        {
            try
            {
                callback.Value.ActUpdateNotify(messageData);
            }
            catch (Exception)
            {
                // The callback's session has closed.
                lock (m_callbacks)
                {
                    m_callbacks.Remove(callback.Key);
                }
            }
        }
    }

    public static void Main(string[] args)
    {
        string address = args.Length > 0 ? args[0] : "net.tcp://localhost:8731/MessageService";
        ServiceHost host = new ServiceHost(new MessageService());
        host.AddServiceEndpoint(typeof(IMessageService), new NetTcpBinding(SecurityMode.None), address);
        host.Open();
        Console.WriteLine("Listening at " + address);
        while (Console.ReadLine() != null)
        {
        }
        host.Close();
    }
}
