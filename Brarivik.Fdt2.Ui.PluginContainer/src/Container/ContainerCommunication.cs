/*
 * A thin wrapper that passes parameter reads and writes, DTM event listener registration, error
 * reports and DTM UI messages to the ContainerControl given to its constructor. It keeps no state
 * of its own besides that control.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;
using Fdt.Dtm;
using Brarivik.Fdt2.Ui.PluginContainer.Communication;
using Brarivik.Model.DataModel;
using Brarivik.Model.DataModel.Extensions;

namespace Brarivik.Fdt2.Ui.PluginContainer.Container
{
    public class ContainerCommunication
    {
        public ContainerControl Control { get; }

        public ContainerCommunication(ContainerControl control)
        {
            this.Control = control;
        }

        /// <summary>
        /// The data listener is registered before the header listener. Both receive DtmEventMessage
        /// instances from the control.
        /// </summary>
        public void RegisterDtmEventListener(Action<DtmEventMessage> dataAction, Action<DtmEventMessage> headerAction)
        {
            Control.RegisterDtmEventListenerAction(dataAction);
            Control.RegisterDtmEventHeaderListenerAction(headerAction);
        }

        public void ReadParameter(ReadRequest request)
        {
            Control.DoCommRead(request);
        }

        public void WriteParameter(WriteRequest request)
        {
            Control.DoCommWrite(request);
        }

        /// <summary>
        /// Wraps one parameter in a write request addressed by its full path. The InvokeId is a new
        /// GUID string, a form that ParameterList's string constructor can parse. The callback
        /// receives a ParameterList.
        /// </summary>
        public void WriteParameter(IBase_SpecParameter parameter, Action<ParameterList> responeAction)
        {
            Control.DoCommWrite(new WriteRequest
            {
                InvokeId = Guid.NewGuid().ToString(),
                Paths = new[] { new ParameterRequest(parameter.GetFullPath()) },
                ResponseAction = responeAction
            });
        }

        public async Task ReportErrorAsync(string errorMessage)
        {
			// Shows an error box with an empty caption and only an OK button. The task completes
			// when the control's message task completes.
			await Control.ShowFrameUiMessage(errorMessage, "", MessageBoxButton.OK, MessageBoxImage.Error);
		}

        public async Task<List<DtmResponseMessage>> SendDtmUiMessage(DtmRequestMessage requestMessage)
        {
            return await Control.SendDtmMessage(requestMessage);
        }
    }
}
