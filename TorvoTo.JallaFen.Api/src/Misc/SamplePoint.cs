/*
 * Lists selectable sample points from 60% to 90% in 2.5% steps, each tagged with a protocol code,
 * a display label and properties whose second value is the same percentage as a fraction; 80% is
 * the declared default.
 */
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;

namespace TorvoTo.JallaFen.Api.Misc
{
    /// <summary>
    /// Defines the sampling point used after the arbitration segment to allow the external transceiver to have enough time to update
    /// the recessive state on the bus.
    /// </summary>
    [DefaultValue(SamplePoint.Percent80)]
    public enum SamplePoint
    {
        /// <summary>
        /// Protocol codes run 0 to 12 in declaration order, matching the implicit enum values, so
        /// the default Percent80 sends code 8.
        /// </summary>
        [ProtocolValue(0)]
        [Display(Name = "60%")]
        [SamplePointProperties(10, 0.6)]
        Percent60,

        /// <summary>
        /// The first properties argument follows the step: 10 for whole tens, 20 for the odd fives,
        /// 40 for half steps; multiplied by the fraction it always gives a whole number, e.g. 40 ×
        /// 0.625 = 25.
        /// </summary>
        [ProtocolValue(1)]
        [Display(Name = "62.5%")]
        [SamplePointProperties(40, 0.625)]
        Percent62_5,

        [ProtocolValue(2)]
        [Display(Name = "65%")]
        [SamplePointProperties(20, 0.65)]
        Percent65,

        [ProtocolValue(3)]
        [Display(Name = "67.5%")]
        [SamplePointProperties(40, 0.675)]
        Percent67_5,

        [ProtocolValue(4)]
        [Display(Name = "70%")]
        [SamplePointProperties(10, 0.7)]
        Percent70,

        [ProtocolValue(5)]
        [Display(Name = "72.5%")]
        [SamplePointProperties(40, 0.725)]
        Percent72_5,

        [ProtocolValue(6)]
        [Display(Name = "75%")]
        [SamplePointProperties(20, 0.75)]
        Percent75,

        [ProtocolValue(7)]
        [Display(Name = "77.5%")]
        [SamplePointProperties(40, 0.775)]
        Percent77_5,

        [ProtocolValue(8)]
        [Display(Name = "80%")]
        [SamplePointProperties(10, 0.8)]
        Percent80,

        [ProtocolValue(9)]
        [Display(Name = "82.5%")]
        [SamplePointProperties(40, 0.825)]
        Percent82_5,

        [ProtocolValue(10)]
        [Display(Name = "85%")]
        [SamplePointProperties(20, 0.85)]
        Percent85,

        /// <summary>
        /// Only member carrying a data baud rate exclusion, naming CAN_1M and CAN_2M.
        /// </summary>
        [ProtocolValue(11)]
        [Display(Name = "87.5%")]
        [ExcludeForDataBaudRates(new CANDeviceDataBaudRate[] { CANDeviceDataBaudRate.CAN_1M, CANDeviceDataBaudRate.CAN_2M })]
        [SamplePointProperties(40, 0.875)]
        Percent87_5,

        [ProtocolValue(12)]
        [Display(Name = "90%")]
        [SamplePointProperties(10, 0.9)]
        Percent90,
    }
}
