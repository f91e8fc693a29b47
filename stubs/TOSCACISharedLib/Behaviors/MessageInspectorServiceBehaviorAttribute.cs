// Stand-in for the shared library CalneVik.TOSCACISharedLib: logs the messages a service receives and sends.
using System;
using System.Collections.ObjectModel;
using System.Reflection;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.ServiceModel.Dispatcher;
using CalneVik.TOSCACISharedLib.Logging;

namespace CalneVik.TOSCACISharedLib.Behaviors
{
    /// <summary>
    /// Service behavior that adds a logging message inspector to every endpoint of the service
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class MessageInspectorServiceBehaviorAttribute : Attribute, IServiceBehavior
    {
        /// <summary>
        /// Adds no binding parameters
        /// </summary>
        public void AddBindingParameters(ServiceDescription serviceDescription, ServiceHostBase serviceHostBase, Collection<ServiceEndpoint> endpoints, BindingParameterCollection bindingParameters)
        {
        }

        /// <summary>
        /// Adds the message inspector to every endpoint dispatcher of the host
        /// </summary>
        public void ApplyDispatchBehavior(ServiceDescription serviceDescription, ServiceHostBase serviceHostBase)
        {
            foreach (ChannelDispatcher channelDispatcher in serviceHostBase.ChannelDispatchers)
            {
                foreach (EndpointDispatcher endpointDispatcher in channelDispatcher.Endpoints)
                {
                    endpointDispatcher.DispatchRuntime.MessageInspectors.Add(new MessageInspector());
                }
            }
        }

        /// <summary>
        /// Validates nothing
        /// </summary>
        public void Validate(ServiceDescription serviceDescription, ServiceHostBase serviceHostBase)
        {
        }

        private class MessageInspector : IDispatchMessageInspector
        {
            public object AfterReceiveRequest(ref Message request, IClientChannel channel, InstanceContext instanceContext)
            {
                Logger.Debug(MethodInfo.GetCurrentMethod().DeclaringType, "Request received: " + request.Headers.Action);
                return null;
            }

            public void BeforeSendReply(ref Message reply, object correlationState)
            {
                Logger.Debug(MethodInfo.GetCurrentMethod().DeclaringType, "Reply sent: " + reply?.Headers.Action);
            }
        }
    }
}
