/*
 * Opens an unsecured net.tcp channel of contract T to the KNmRcuenWCF endpoint at the given server
 * and port, exposed through Channel.
 */
using System.ServiceModel;
namespace KactusDiscovery
{
    public class ServiceWrapper<T>
    {
        public T Channel { get; private set; }

        public ServiceWrapper(string pStServidor, string pStPuerto)
        {
            var vBinding = new NetTcpBinding(SecurityMode.None);
            var vAddress = new EndpointAddress("net.tcp://" + pStServidor + ":" + pStPuerto + "/KNmRcuenWCF");
            Channel = new ChannelFactory<T>(vBinding, vAddress).CreateChannel();
        }
    }
}
