#region Using directives
using System.Runtime.Serialization;
#endregion

namespace BravoTo.DataModel
{
    /// <summary>
    /// The contract name and namespace must match the service side, or the fields will not
    /// deserialize.
    /// </summary>
    [DataContract(Name = "BravoToData", Namespace = "http://schemas.datacontract.org/2004/07/BravoTo.DataModel")]
    [KnownType(typeof(LANNEVELClientInfo))]
    public class BravoToData : IExtensibleDataObject
    {
        /// <summary>
        /// Holds members sent by a newer contract version, so they round-trip unchanged.
        /// </summary>
        public ExtensionDataObject ExtensionData
        {
            get;
            set;
        }

        /// <summary>
        /// Being typed as object, only registered known types such as LANNEVELClientInfo can be
        /// carried here.
        /// </summary>
        [DataMember]
        public object Data
        {
            get;
            set;
        }
        
        [DataMember]
        public string Dept
        {
            get;
            set;
        }

        [DataMember]
        public string User
        {
            get;
            set;
        }
    }
}
