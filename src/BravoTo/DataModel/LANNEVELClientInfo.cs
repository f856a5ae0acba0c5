#region Using directives
using System.Runtime.Serialization;
#endregion

namespace BravoTo.DataModel
{
    /// <summary>
    /// Who enters or leaves; also carried in BravoToData.Data as a known type.
    /// </summary>
    [DataContract(Name = "LANNEVELClientInfo", Namespace = "http://schemas.datacontract.org/2004/07/BravoTo.DataModel")]
    public class LANNEVELClientInfo
    {
    }
}
