/*
 * Registers one WPF GUI function under DTM user-interface function ids 11 to 16, offers Help as
 * its only standard action, and supplies a tree-block control.
 */
using Fdt.Dtm.CommonComponent.Contract.Configuration;
using Fdt.Dtm.Functions;
using Fdt;
using Fdt.Deployment;
using log4net;
using Brarivik.Model.Ui.Common;

namespace Brarivik.Fdt2.Ui.ConfigContainer
{
	/// <summary>
	/// This class is used to represent an configuration hierarchy as a tree
	/// </summary>

	[DtmUserInterfaceFunction(11)]
	[DtmUserInterfaceFunction(12)]
	[DtmUserInterfaceFunction(13)]
	[DtmUserInterfaceFunction(14)]
	[DtmUserInterfaceFunction(15)]
	[DtmUserInterfaceFunction(16)]
	
	[DtmUserInterfaceFunctionControl(UiControlType.Wpf)]
	public class WpfTreeBlockFunction: GuiFunction
	{
		#region Fields
		private static readonly ILog log = LogManager.GetLogger(typeof (WpfTreeBlockFunction));
		#endregion Fields

		#region Methods
		protected override void Initialize()
		{
			// The list holds a single item, so Help is the only standard action published for this
			// function.
			Function.SetStandardActions(new FdtList<StandardActionItem>(new StandardActionItem(true, StandardActionId.Help)));
		}
		#endregion


		#region Methods
		protected override IDtmFunctionControl CreateControl()
		{
			// Each call returns a new WpfTreeBlockControl instead of a cached instance.
			return new WpfTreeBlockControl();
		}
		#endregion
	}


}
