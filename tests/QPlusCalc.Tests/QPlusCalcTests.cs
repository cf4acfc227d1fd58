using Xunit;
using static QPlusScenarioRunner.Program;

namespace QPlusCalc.Tests
{
    public class QPlusCalcTests
    {
        [Fact] public void OnePassSeawaterDesignGivesElementAndPassResultsAndWarnings() => Run(nameof(OnePassSeawaterDesignGivesElementAndPassResultsAndWarnings));
        [Fact] public void TwoPassDesignWithPermeateSplitAndRecirculation() => Run(nameof(TwoPassDesignWithPermeateSplitAndRecirculation));
        [Fact] public void RunFillsReportFiguresAndKeepsTheEnteredPermeate() => Run(nameof(RunFillsReportFiguresAndKeepsTheEnteredPermeate));
        [Fact] public void CompactionComputedForARunDesign() => Run(nameof(CompactionComputedForARunDesign));
        [Fact] public void BatchNormalCaseGivesOneRowPerTemperature() => Run(nameof(BatchNormalCaseGivesOneRowPerTemperature));
        [Fact] public void BatchSpecificCaseGivesOneRowPerCase() => Run(nameof(BatchSpecificCaseGivesOneRowPerCase));
        [Fact] public void CheckedInputsGiveTheirMessage() => Run(nameof(CheckedInputsGiveTheirMessage));
    }
}
