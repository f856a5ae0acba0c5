#region Using directives

using System.ServiceModel;

using BravoTo.DataModel;

#endregion

/// <summary>
/// Sessions are required because the duplex callback channel lives only as long as the session.
/// </summary>
[ServiceContract(ConfigurationName = "IMessageService", CallbackContract = typeof(IMessageServiceCallback), SessionMode = SessionMode.Required)]
public interface IMessageService
{
    /// <summary>
    /// 새 사용자가 들어왔음을 알려준다.
    /// </summary>
    [OperationContract(IsOneWay = false)]
    void ClientEnter(LANNEVELClientInfo clientInfo);

    /// <summary>
    /// 사용자가 나갔을 때
    /// </summary>
    [OperationContract(IsOneWay = false)]
    void ClientLeave(LANNEVELClientInfo clientInfo);

    /// <summary>
    /// 메시지 보내기
    /// </summary>
    [OperationContract(IsOneWay = false)]
    void SendMessage(BravoToData messageData);
}

/// <summary>
/// Callback interface for the message service
/// </summary>
public interface IMessageServiceCallback
{
    /// <summary>
    /// Act 업데이트를 알려준다.
    /// </summary>
    [OperationContract(IsOneWay = true)]
    void ActUpdateNotify(BravoToData messageData);
}
