using System.ServiceModel;
namespace KactusDiscovery
{
    public class ServiceWrapper<T>
    {
        public T Channel { get; private set; }

        public ServiceWrapper(string valueA, string valueB)
        {
            var vBinding = new NetTcpBinding(SecurityMode.None);
            var vAddress = new EndpointAddress("net.tcp://" + valueA + ":" + valueB + "/KNmRcuenWCF");
            Channel = new ChannelFactory<T>(vBinding, vAddress).CreateChannel();
        }
    }
}
