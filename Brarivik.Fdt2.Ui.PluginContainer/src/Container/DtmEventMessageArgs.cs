using Fdt.Datatypes;

namespace Brarivik.Fdt2.Ui.PluginContainer.Container
{
    //
    // Summary:
    //     Specialized class, which will store the Fdt.Dtm.DtmEventMessage object and pass
    //     it over to the FdtContainerParticipant class to determine which action should
    //     be done with the message.
    public class DtmEventMessageArgs
    {
        //
        // Summary:
        //     Gets or sets the Fdt.Dtm.DtmEventMessage object.
        public Fdt.Dtm.DtmEventMessage DtmEventMessage { get; set; }
    }
}
