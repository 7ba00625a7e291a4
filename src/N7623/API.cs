using System;
using System.Reflection;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;

namespace Agilent.SignalStudio.N7623
{
	/// <summary>
	/// .NET remoting service object of this application; a remote caller reaches it at
	/// tcp://HOST:PORT/ + ObjectUri.
	/// </summary>
	public class API : MarshalByRefObject
	{
		public const string ObjectUri = "API";

		private TcpChannel m_Channel = null;

		/// <summary>
		/// Non-public: the server window creates it through reflection.
		/// </summary>
		private API(ApplicationMode mode, int portNumber)
		{
			if(mode == ApplicationMode.ServerMode)
			{
				m_Channel = new TcpChannel(portNumber);
				ChannelServices.RegisterChannel(m_Channel, false);
				RemotingServices.Marshal(this, ObjectUri);
			}
		}

		/// <summary>
		/// No lease: the object serves as long as the program runs.
		/// </summary>
		public override object InitializeLifetimeService()
		{
			return null;
		}

		public string ApplicationName
		{
			get
			{
				AssemblyProductAttribute product = (AssemblyProductAttribute)Attribute.GetCustomAttribute(
					typeof(API).Assembly, typeof(AssemblyProductAttribute));
				return product.Product;
			}
		}

		public string ApplicationVersion { get{ return typeof(API).Assembly.GetName().Version.ToString();} }
	}
}
