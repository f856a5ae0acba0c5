/*
 * Wraps a duplex WCF message service proxy: each public call builds or rebuilds the proxy as
 * needed, calls the matching service operation synchronously and reports success as a bool,
 * swallowing exceptions. The proxy is created with an InstanceContext around this object, so
 * messages pushed by the server arrive through the callback method and are raised again as the
 * ActUpdated event. The single proxy field is shared by all calls; ClientLeave closes it once the
 * call is attempted and SendMessage closes it on failure, so the next call builds a new one.
 */
#region Using directives

using System;
using System.ServiceModel;

using BravoTo.DataModel;
#endregion

namespace DorroVik
{
    public delegate void LANNEVELActUpdatedEventHandler(object sender, LANNEVELActUpdatedEventArgs e);
    public class LANNEVELActUpdatedEventArgs : EventArgs
    {
        private BravoToData m_messageData;

        public BravoToData MessageData { get { return m_messageData; } }

        public LANNEVELActUpdatedEventArgs(BravoToData messageData)
        {
            m_messageData = messageData;
        }
    }

    public class CBravoTo : IMessageServiceCallback
    {
        /// <summary>
        /// 서버 접속하는 우리 측에서 가짐
        /// </summary>
        private MessageServiceClient m_serviceProxy = null;

        public event LANNEVELActUpdatedEventHandler ActUpdated;

        private bool InitializeClient()
        {
            // A proxy closed by ClientLeave or DisconnectWcf reports Closed here, which is what
            // makes the next call rebuild it.
            if (m_serviceProxy != null)
            {
                // A closed, closing or faulted channel cannot be reused in WCF, so it is aborted to
                // release it, dropped, and a new proxy is built below.
                if (m_serviceProxy.State == CommunicationState.Closed ||
                    m_serviceProxy.State == CommunicationState.Closing ||
                    m_serviceProxy.State == CommunicationState.Faulted)
                {
                    m_serviceProxy.Abort();
                    m_serviceProxy = null;
                }
                else
                {
                    return true;
                }

            }
            // Wrapping this object in the InstanceContext routes server callbacks to
            // ActUpdateNotify on this instance.
            InstanceContext instance = new InstanceContext(this);
            m_serviceProxy = new MessageServiceClient(instance);
            return true;
        }

        void IMessageServiceCallback.ActUpdateNotify(BravoToData messageData)
        {
            // With no subscribers the notification is dropped.
            if (ActUpdated != null)
            {
                ActUpdated(this, new LANNEVELActUpdatedEventArgs(messageData));
            }
        }

        public bool ClientEnter(LANNEVELClientInfo clientInfo)
        {
            if (!InitializeClient()) return false;

            try
            {
                //클라이언트 접속 요청
                //MessageServiceClient에서 Synchronous(동기)로 구현해놨기 때문에 
                //은근히 시간이 걸립니다.
                m_serviceProxy.ClientEnter(clientInfo);
                
                return true;
            }
            catch (Exception)
            {
                // The proxy is left in place; if the failure faulted it, the next call sees
                // Faulted and rebuilds it.
                return false;
            }
        }

        public bool ClientLeave(LANNEVELClientInfo clientInfo)
        {
            if (!InitializeClient()) return false;

            try
            {
                m_serviceProxy.ClientLeave(clientInfo);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
            finally
            {
                // Runs whether the leave call succeeded or threw, ending the session either way.
                DisconnectWcf(m_serviceProxy);
            }
        }

        public bool SendMessage(BravoToData messageData)
        {
            if (!InitializeClient()) return false;

            try
            {
                m_serviceProxy.SendMessage(messageData);
                return true;
            }
            catch (Exception)
            {
                // Only a failed send closes the proxy; after a good one the session stays open
                // for callbacks.
                DisconnectWcf(m_serviceProxy);
                return false;
            }
        }


        /// <summary>
        /// Close shuts the channel down gracefully, but a faulted channel cannot be closed, so it
        /// is aborted instead; if Close itself throws, Abort is the fallback so the channel is
        /// still released.
        /// </summary>
        private void DisconnectWcf(ICommunicationObject client)
        {
            if (client == null) return;

            try
            {
                if (client.State != CommunicationState.Faulted)
                {
                    client.Close();
                }
                else
                {
                    client.Abort();
                }
            }
            catch
            {
                client.Abort();
            }
        }
    }
}
