namespace Brarivik.Model.Ui.Common.Enums
{
    /// <summary>
    /// How the parameter tree of a grid is laid out (whole module, per channel, per group ...).
    /// </summary>
    public enum EGridMode
    {
        Full,
        Automatic,
        Module,
        Channel,
        ChannelWise,
        GroupWise,
        ModuleChannelWise,
        ChannelGroupMolding,
        IndependentGroupsChannelWise,
        MultipleGroupsChannelwise,
        ChannelGrid
    }

    /// <summary>
    /// What a DTM control shows at the moment.
    /// </summary>
    public enum EDtmControlContext
    {
        None,
        Container,
        DataPoint,
        Block,
        NoData,
        StaticControl
    }

    /// <summary>
    /// Kinds of toolbar items; both spellings of separator and check item are in use.
    /// </summary>
    public enum EBarItemType
    {
        Button,
        Check,
        CheckButton = Check,
        Label,
        Separator,
        SEPERATOR = Separator,
        BarSubItem,
        BarSplitItem,
        DropDown
    }

    /// <summary>
    /// Toolbar commands of the DTM screens; UiCommandsCount is the number of commands.
    /// </summary>
    public enum ECommandAction
    {
        None,
        NONE = None,
        Read,
        ReadValues,
        Write,
        Polling,
        PollDiag,
        Compare,
        CompareParametersToModule,
        Export,
        ExportModule,
        ExportScreen,
        ExportToExcel,
        ExportValues,
        ImportModule,
        Save,
        ReLoad,
        Filter,
        DirectMode,
        DisplayChannelWise,
        ParameterAccessLevel,
        CbcLock,
        ClearList,
        LoggingStartStop,
        Help,
        HelpDevice,
        HelpDtm,
        HelpHandler,
        DeviceHelp,
        ShowDeviceFileHelp,
        ShowDotmFileHelp,
        OpenManual,
        CUSTOM,
        UiCommandsCount
    }

    /// <summary>
    /// Icons of the parameter grid, in the order of the image list of ImagesGrid; None shows no icon.
    /// </summary>
    public enum GridImages
    {
        None = -1,
        Channels = 0,
        ChannelsExpanded,
        Collections,
        ParametersPara,
        ParametersDiag,
        MeasuredValues,
        Locked,
        Visible,
        Configuration,
        Modified,
        Unknown,
        FailedLast,
        PollingCyclic,
        PollingSingle,
        Equal,
        NotEqual,
        GroupedCollections,
        Nothing,
        State_Available,
        Written,
        ReadWritten
    }
}
