using System.Net;
using System.Runtime.Serialization;

namespace UNOSave
{
    /// <summary>
    /// Lets the save file hold an IPEndPoint (the address typed under SaveDataKeys.EnterIpAddress):
    /// the engine's runtime serializes it, .NET does not, so it is written as its address text and
    /// port and read back as a new IPEndPoint.
    /// </summary>
    public class IPEndPointSurrogate : ISerializationSurrogate
    {
        public static readonly SurrogateSelector Selector = createSelector();

        private static SurrogateSelector createSelector()
        {
            SurrogateSelector selector = new SurrogateSelector();
            selector.AddSurrogate(typeof(IPEndPoint), new StreamingContext(StreamingContextStates.All), new IPEndPointSurrogate());
            return selector;
        }

        public void GetObjectData(object _obj, SerializationInfo _info, StreamingContext _context)
        {
            IPEndPoint endPoint = (IPEndPoint)_obj;
            _info.AddValue("Address", endPoint.Address.ToString());
            _info.AddValue("Port", endPoint.Port);
        }

        public object SetObjectData(object _obj, SerializationInfo _info, StreamingContext _context, ISurrogateSelector _selector)
        {
            return new IPEndPoint(IPAddress.Parse(_info.GetString("Address")), _info.GetInt32("Port"));
        }
    }
}
