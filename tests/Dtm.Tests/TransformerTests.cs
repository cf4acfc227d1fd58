using System;
using System.Collections.Generic;
using Brarivik.Fdt2.Datatypes.Trfid;
using Brarivik.Fdt2.Datatypes.Trfid.Basic;
using Fdt.Transformers;
using Fdt.Transformers.TRFID;
using Xunit;

namespace Dtm.Tests
{
    /// <summary>FDT 1.2.1 communication XML of TRFID into FDT 2 objects and back, as a frame bridging FDT 1.2.1 DTMs uses it.</summary>
    public class TransformerTests
    {
        private const string Ns = "x-schema:FDTTRFIDCommunicationSchema.xml";
        private readonly TRFIDFdtCommunicationSchemaTransformer _transformer = new TRFIDFdtCommunicationSchemaTransformer();
        private readonly Guid _reference = Guid.NewGuid();

        [Fact]
        public void ConnectTransactionAndAbort_XmlToObjectsAndBack()
        {
            var tag = Guid.NewGuid();
            var connect = (TRFIDConnectRequest)_transformer.CreateConnectRequestFromXml(
                $"<FDT xmlns=\"{Ns}\"><ConnectRequest preambleCount=\"5\" primaryMaster=\"1\"><ShortAddress shortAddress=\"12\" /></ConnectRequest></FDT>",
                null, tag.ToString(), new List<Guid> { TRFIDBasicInfo.ProtocolId });
            Assert.Equal(12, connect.Address.ShortAddress);
            Assert.Equal(5, connect.PreambleCount);
            Assert.True(connect.PrimaryMaster);
            Assert.Equal(tag, connect.DtmSystemTag);
            var connectAgain = (TRFIDConnectRequest)_transformer.CreateConnectRequestFromXml(_transformer.CreateConnectRequestXml(connect), null, tag.ToString(), null);
            Assert.Equal(12, connectAgain.Address.ShortAddress);

            var transaction = (TRFIDTransactionRequest)_transformer.CreateTransactionRequestFromXml(
                $"<FDT xmlns=\"{Ns}\" xmlns:fdt=\"{Fdt121Schema.NsFdt}\"><DataExchangeRequest communicationReference=\"{_reference}\" commandNumber=\"9\"><fdt:CommunicationData byteArray=\"0740\" /></DataExchangeRequest></FDT>");
            Assert.Equal(9, transaction.CommandNumber);
            Assert.Equal(new byte[] { 0x07, 0x40 }, transaction.CommunicationData);
            var transactionAgain = (TRFIDTransactionRequest)_transformer.CreateTransactionRequestFromXml(_transformer.CreateTransactionRequestXml(transaction, _reference));
            Assert.Equal(new byte[] { 0x07, 0x40 }, transactionAgain.CommunicationData);

            var abort = _transformer.CreateAbortFromXml($"<FDT xmlns=\"{Ns}\"><Abort communicationReference=\"{_reference}\" /></FDT>");
            Assert.IsType<TRFIDAbortMessage>(abort);
            Assert.Equal(_reference, abort.CommunicationReference);
            Assert.Equal(_reference, _transformer.CreateAbortFromXml(_transformer.CreateAbortXml(_reference)).CommunicationReference);
        }

        [Fact]
        public void ExtendedConnectRequest_KeepsAddressingModeAndTags()
        {
            var request = new TRFIDConnectRequest(Guid.NewGuid(), Guid.NewGuid(), new TRFIDDeviceAddress(3, "short", "long tag", TRFIDDeviceAddress.AddressingModeSelection.LongTag));

            var back = (TRFIDConnectRequest)_transformer.CreateConnectRequestFromXml(_transformer.CreateConnectRequestXml(request), null, request.DtmSystemTag.ToString(), new List<Guid> { TRFIDBasicInfo.ProtocolId });

            Assert.Equal(TRFIDDeviceAddress.AddressingModeSelection.LongTag, back.Address.AddressingMode);
            Assert.Equal("long tag", back.Address.LongTag);
            Assert.Equal(3, back.Address.ShortAddress);
        }

        [Fact]
        public void TransactionResponse_ObjectToXmlAndBack()
        {
            var response = new TRFIDTransactionResponse(_reference, 9, false, new TRFIDStatus { CommandStatus = 0 }, 0, 2, 0) { CommunicationData = new byte[] { 0x34, 0x12 } };

            var back = (TRFIDTransactionResponse)_transformer.CreateTransactionResponseFromXml(_transformer.CreateTransactionResponseXml(response));

            Assert.Equal(new byte[] { 0x34, 0x12 }, back.CommunicationData);
            Assert.Equal(2, back.NumberOfMessages);
        }

        [Fact]
        public void ChannelParameters_FloatChannelOfTheTrfidSchema_GivesItsSignalInfo()
        {
            new TRFIDFdtChannelParameterSchemaTransformer().CreateChannelInfoFromXml(
                $"<FDT xmlns=\"x-schema:FDTTRFIDChannelParameterSchema.xml\" xmlns:fdt=\"{Fdt121Schema.NsFdt}\"><FDTChannel fdt:id=\"PV\" fdt:tag=\"Value\" fdt:signalType=\"input\" fdt:dataType=\"float\" fdt:descriptor=\"Level\" protectedByChannelAssignment=\"0\" byteLength=\"4\" /></FDT>",
                out var signal, out var channel);

            Assert.Equal("PV", signal.Id);
            Assert.Equal("Level", signal.Descriptor);
            Assert.Null(channel);
        }

        [Theory]
        [InlineData("")]
        [InlineData("<FDT xmlns=\"x-schema:FDTTRFIDCommunicationSchema.xml\"><Abort /></FDT>")]
        public void Abort_WithoutCommunicationReference_IsRejected(string xml)
        {
            Assert.Throws<FdtXmlTransformationException>(() => _transformer.CreateAbortFromXml(xml));
        }
    }
}
