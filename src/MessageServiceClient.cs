/*
 * A WCF duplex proxy that passes ClientEnter, ClientLeave and SendMessage straight to its channel
 * over net.tcp with security off; pushes arrive on the callback object held by the InstanceContext
 * given to the constructor.
 */
#region Using directives

using System;
using System.ServiceModel;

using BravoTo.DataModel;

#endregion

/// <summary>
/// Duplex proxy of IMessageService. The server address comes from MESSAGE_SERVICE_ADDRESS.
/// </summary>
public class MessageServiceClient : DuplexClientBase<IMessageService>, IMessageService
{
    /// <summary>
    /// The address is read as each proxy is built, so changing the variable affects only proxies
    /// made afterwards.
    /// </summary>
    public MessageServiceClient(InstanceContext callbackInstance)
        : base(callbackInstance, new NetTcpBinding(SecurityMode.None), new EndpointAddress(
            Environment.GetEnvironmentVariable("MESSAGE_SERVICE_ADDRESS") ?? "net.tcp://localhost:8731/MessageService"))
    {
    }

    public void ClientEnter(LANNEVELClientInfo clientInfo)
    {
        Channel.ClientEnter(clientInfo);
    }

    public void ClientLeave(LANNEVELClientInfo clientInfo)
    {
        Channel.ClientLeave(clientInfo);
    }

    public void SendMessage(BravoToData messageData)
    {
        Channel.SendMessage(messageData);
    }
}
