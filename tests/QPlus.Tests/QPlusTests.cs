using Xunit;
using static QPlusScenarioRunner.Program;

namespace QPlus.Tests
{
    public class QPlusTests
    {
        [Fact] public void MainWindowOpensWithMenuTabsAndBottomProjectList() => Run(nameof(MainWindowOpensWithMenuTabsAndBottomProjectList));
        [Fact] public void NewProjectOpensBesideTheFirstAndTheBottomListSwitchesBetweenThem() => Run(nameof(NewProjectOpensBesideTheFirstAndTheBottomListSwitchesBetweenThem));
        [Fact] public void DesignInputsComputeFeedAndConcentrateFromPermeateAndRecovery() => Run(nameof(DesignInputsComputeFeedAndConcentrateFromPermeateAndRecovery));
        [Fact] public void ClearedSystemPermeateLeavesThePermeateNotFixed() => Run(nameof(ClearedSystemPermeateLeavesThePermeateNotFixed));
        [Fact] public void SavedProjectOpensAgainWithItsInputsAndCaseAsSavesANumberedCopy() => Run(nameof(SavedProjectOpensAgainWithItsInputsAndCaseAsSavesANumberedCopy));
        [Fact] public void ScalingControlSaveWritesIntoTheProject() => Run(nameof(ScalingControlSaveWritesIntoTheProject));
        [Fact] public void SystemConfigurationShowsTheProjectAndWritesEditsBack() => Run(nameof(SystemConfigurationShowsTheProjectAndWritesEditsBack));
        [Fact] public void SystemConfigurationStoresAPermeateSplitFlowInTheSaveUnit() => Run(nameof(SystemConfigurationStoresAPermeateSplitFlowInTheSaveUnit));
        [Fact] public void ChoosingALanguageChangesTheWindowTexts() => Run(nameof(ChoosingALanguageChangesTheWindowTexts));
        [Fact] public void SetToOriginRestoresTheDataFilesFromDefaultDatas() => Run(nameof(SetToOriginRestoresTheDataFilesFromDefaultDatas));
        [Fact] public void SummaryDerivesThePass2FeedFromItsFixedRecovery() => Run(nameof(SummaryDerivesThePass2FeedFromItsFixedRecovery));
        [Fact] public void NewFeedWaterTypeIsSavedWhenTheSavedListIsEmpty() => Run(nameof(NewFeedWaterTypeIsSavedWhenTheSavedListIsEmpty));
        [Fact] public void LeftPanelUpdatesAgainAfterAnEmptyPhBoxFailedOne() => Run(nameof(LeftPanelUpdatesAgainAfterAnEmptyPhBoxFailedOne));
        [Fact] public void TickingARecoveryCheckBoxOverAnEmptyBoxDoesNotThrow() => Run(nameof(TickingARecoveryCheckBoxOverAnEmptyBoxDoesNotThrow));
        [Fact] public void CancelledSaveOfAnUntitledProjectKeepsItChanged() => Run(nameof(CancelledSaveOfAnUntitledProjectKeepsItChanged));
        [Fact] public void EscapeAfterTheLastProjectIsClosedDoesNotThrow() => Run(nameof(EscapeAfterTheLastProjectIsClosedDoesNotThrow));
        [Fact] public void NewProjectOpensWhileASavedProjectsPathHoldsNewFile() => Run(nameof(NewProjectOpensWhileASavedProjectsPathHoldsNewFile));
        [Fact] public void ClosingAChangedUntitledProjectAsksWhereToSaveIt() => Run(nameof(ClosingAChangedUntitledProjectAsksWhereToSaveIt));
        [Fact] public void BatchFlowBoxesShowPass2And3FromThePass1PermeateInTheProjectUnit() => Run(nameof(BatchFlowBoxesShowPass2And3FromThePass1PermeateInTheProjectUnit));
        [Fact] public void BatchFlowBoxLeftEmptyGivesAMessage() => Run(nameof(BatchFlowBoxLeftEmptyGivesAMessage));
        [Fact] public void LeftPanelTakesThePermeateSplitsOffTheNextPassFeed() => Run(nameof(LeftPanelTakesThePermeateSplitsOffTheNextPassFeed));
    }
}
