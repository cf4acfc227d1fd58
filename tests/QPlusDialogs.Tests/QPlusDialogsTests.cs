using Xunit;
using static QPlusScenarioRunner.Program;

namespace QPlusDialogs.Tests
{
    public class QPlusDialogsTests
    {
        [Fact] public void WizardWritesSourceIonsFlowsAndErdIntoTheProject() => Run(nameof(WizardWritesSourceIonsFlowsAndErdIntoTheProject));
        [Fact] public void WizardStoresTheDoublePassPlantCapacityInStoredFlowUnits() => Run(nameof(WizardStoresTheDoublePassPlantCapacityInStoredFlowUnits));

        [Theory]
        [InlineData("_windowProducts", "productsName", "product.bin")]
        [InlineData("_windowWaterSource", "Name", "waterSource.bin")]
        [InlineData("_windowWaterTypes", "Name", "waterType.bin")]
        [InlineData("_windowTestConditions", "Name", "TestCondition.bin")]
        public void MasterDataEditIsSavedAndReadBackAtTheNextStart(string window, string nameProperty, string file)
            => Run(nameof(Scenarios.MasterDataEditIsSavedAndReadBackAtTheNextStart), window, nameProperty, file);

        [Fact] public void SetElementAfterSwitchingToChineseShowsTheChineseProducts() => Run(nameof(SetElementAfterSwitchingToChineseShowsTheChineseProducts));

        [Fact] public void BatchSpecificCaseLeftUnfilledGivesAMessage() => Run(nameof(BatchSpecificCaseLeftUnfilledGivesAMessage));
        [Fact] public void BatchSpecificCaseShowsItsFeedWaterTypeOnFirstOpen() => Run(nameof(BatchSpecificCaseShowsItsFeedWaterTypeOnFirstOpen));
        [Fact] public void BatchFlowLabelRefusedWithoutPermeateKeepsTheMode() => Run(nameof(BatchFlowLabelRefusedWithoutPermeateKeepsTheMode));

        // Design tools: a click on the diagram element (or the menu's show call), one box edited,
        // Save; the value lands in the pass the element name gives, in the stored unit.
        [Theory]
        [InlineData("injection", "injection_2", "txtTargetpH", "6.5", "passList.1.Chemical.TargetpH", "6.5")]
        [InlineData("recirculation_permeate", "tankRecirculation_1", "cbPumpBeforeAfter", "after", "passList.0.RecirculationInfo.pumpBeforeAfter", "after")]
        [InlineData("recirculation_concentrate", "ConcentrationRecirculation_2", "cbConcentrateValueType", "percent", "passList.1.RecirculationInfo.ConcentrateValueType", "percent")]
        [InlineData("split_simple_bypass", "simpleSplit_1_bypass", "chkBypass", "True", "passList.0.PermeateSplitInfo.useBypass", "True")]
        [InlineData("split_partial", "partialSplit_2", "cbRelation", "Less", "passList.1.PermeateSplitInfo.Relation", "Less")]
        [InlineData("rawWaterBlending", "", "txtRawWaterBlending", "1", "RawWaterBlending", "6340.15")]
        [InlineData("TurboChargerClick", "TurboCharger_1", "txtExhaustPressure", "2", "ERD.turboCharger_ExhaustPressure", "29.01")]
        [InlineData("stage_info_click", "pass0_stage0", "txtNumberOfVessels", "7", "passList.0.StageList.0.NumberOfVessels", "7")]
        [InlineData("showInterStage", "", "txtBoost_0_0", "1", "passList.0.StageList.0.boostPressurePSI", "14.5")]
        [InlineData("showRecircIteration", "", "txtIterations", "30", "DesignCondition.noOfKIterations", "30")]
        // Input dialogs: the left panel's, the Design and Properties menus' windows.
        [InlineData("_windowDesignCondition", "", "txtTemperature", "30", "DesignCondition.temperature", "30")]
        [InlineData("_windowFeedWaterInformation", "", "cbWaterSource", "Well Water (SDI<3)", "FeedWaterSource.WaterSource.SDI", "")]
        [InlineData("_windowUnits", "", "cbFlow", "GallonsPerDay", "nowUnit.Flow", "GallonsPerDay")]
        [InlineData("showProjectInfoEditBox", "", "txtProjectName", "Plant A", "ProjectName", "Plant A")]
        public void DialogWritesItsValueBackIntoTheProject(string open, string name, string box, string value, string path, string expected)
            => Run(nameof(Scenarios.DialogWritesItsValueBackIntoTheProject), open, name, box, value, path, expected);

        [Fact] public void DesignToolMenuMarksTheElementsAndTheirDoubleClickOpensTheDialog() => Run(nameof(DesignToolMenuMarksTheElementsAndTheirDoubleClickOpensTheDialog));

        [Fact] public void AdminOnlyDesignToolsStayHidden() => Run(nameof(AdminOnlyDesignToolsStayHidden));

        [Fact] public void FirstStartWithoutDefaultLanguageAsksForOneAndKeepsIt() => Run(nameof(FirstStartWithoutDefaultLanguageAsksForOneAndKeepsIt));
        [Fact] public void WizardFlowsStepKeepsTheFirstStagesVesselCounts() => Run(nameof(WizardFlowsStepKeepsTheFirstStagesVesselCounts));
        [Fact] public void WizardIonStepSaveThatFailsTellsTheWizard() => Run(nameof(WizardIonStepSaveThatFailsTellsTheWizard));
        [Fact] public void WizardIonStepPpmCellWithTextGivesAMessage() => Run(nameof(WizardIonStepPpmCellWithTextGivesAMessage));
    }
}
