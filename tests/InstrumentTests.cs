/*
 * Exercises the instrument library directly with no forms involved: a DAQ controller round trip
 * from an analog output to an analog input, saving and recalling a rate generator configuration,
 * turning board error codes into user messages, channel group validation, and the Utility helpers
 * that format, parse and step values. xUnit builds a new instance of this class for each test, so
 * the constructor calls Driver.Install before every test. The private Controller helper builds a
 * one-channel controller. The DAQ tests then read or write it through SingleIO and check its
 * public errorCode field after each call.
 */
using System;
using RentaZa.TracerDAQ.Instruments;
using Xunit;

namespace TracerDAQ.Tests
{
    /// <summary>The instrument library on the simulated board.</summary>
    public class InstrumentTests
    {
        /// <summary>
        /// xUnit runs this constructor before each test method, so Driver.Install has been called
        /// before any controller or generator in that test is created.
        /// </summary>
        public InstrumentTests()
        {
            Driver.Install();
        }

        /// <summary>
        /// Builds a controller with a single channel of the given resource type on a ±10 range with
        /// scale 1, marked valid. The channel must be added before ProcessChannels is called. The
        /// caller owns the returned controller and disposes it, as each using block below does.
        /// </summary>
        private static MccDaqController Controller(MccDaq.FunctionType function, MccDaq.ResourceType type, int channel)
        {
            MccDaqController controller = MccDaqController.CreateController(function, 0);
            MccDaq.ChannelInfo info = new MccDaq.ChannelInfo();
            info.type = type;
            info.channel = channel;
            info.scale = 1;
            // The requested and the reported limits are given the same ±10 range.
            info.upperLimit = info.requestedUpperLimit = 10;
            info.lowerLimit = info.requestedLowerLimit = -10;
            info.valid = true;
            controller.AddChannel(info);
            controller.ProcessChannels();
            return controller;
        }

        [Fact]
        public void AnAnalogInputReadsTheVoltageSetOnAnAnalogOutput()
        {
            bool timedOut;
            // Both controllers stay open together inside the nested using blocks. The value
            // written through the output controller on channel 1 is read back through the input
            // controller on channel 3.
            using (MccDaqController output = Controller(MccDaq.FunctionType.Ao, MccDaq.ResourceType.AoChannel, 1))
            using (MccDaqController input = Controller(MccDaq.FunctionType.Ai, MccDaq.ResourceType.AiChannel, 3))
            {
                // timedOut is overwritten by each SingleIO call and never asserted. An errorCode
                // of 0 right after the call is what this test treats as success.
                output.SingleIO(new float[] { -2.5f }, 0, out timedOut);
                Assert.Equal(0, output.errorCode);
                float[] read = new float[1];
                input.SingleIO(read, 0, out timedOut);
                Assert.Equal(0, input.errorCode);
                // xUnit rounds both values to 2 decimals before comparing, so a reading that
                // rounds to -2.50 passes.
                Assert.Equal(-2.5f, read[0], 2);
            }
        }

        [Fact]
        public void AConfigurationSavedAndRecalledGivesTheSameSettings()
        {
            // The file name is fixed in the system temp folder, and the same path is written and
            // then read back within this one test.
            string path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "instrument-test.rgc");
            using (RateGenerator generator = new RateGenerator())
            {
                generator.ChannelGroup.GetChannel(0).Name = "Clock";
                generator.ChannelGroup.GetChannel(0).Pulse.Frequency = 1234f;
                generator.ForeColor = System.Drawing.Color.FromArgb(255, 10, 20, 30);
                // Both SaveTempConfig and RecallTempConfig report success as a bool. The three
                // settings are changed between the two calls, so the recall has something to undo.
                Assert.True(generator.SaveTempConfig(path));
                generator.ChannelGroup.GetChannel(0).Name = "Other";
                generator.ChannelGroup.GetChannel(0).Pulse.Frequency = 10f;
                generator.ForeColor = System.Drawing.Color.White;
                Assert.True(generator.RecallTempConfig(path));
                // The name was set as "Clock" and is expected back as "CLOCK", so the comparison
                // is against the upper-case form.
                Assert.Equal("CLOCK", generator.ChannelGroup.GetChannel(0).Name);
                Assert.Equal(1234f, generator.ChannelGroup.GetChannel(0).Pulse.Frequency);
                // System.Drawing's Color equality also compares whether a colour is named. The
                // recalled value must therefore equal an unnamed FromArgb colour, alpha 255
                // included, and not merely have the same ARGB numbers.
                Assert.Equal(System.Drawing.Color.FromArgb(255, 10, 20, 30), generator.ForeColor);
            }
        }

        [Fact]
        public void ABoardErrorCodeBecomesTheMessageTheUserSees()
        {
            using (MccDaqController input = Controller(MccDaq.FunctionType.Ai, MccDaq.ResourceType.AiChannel, 0))
            {
                // errorCode is a public field that is set directly. ErrorMessage is read after
                // each assignment and follows whatever code is stored at that moment.
                input.errorCode = 22;
                // The pattern needs "Dev0 Error: ", then text with no NUL character whose last
                // character is not a period, then exactly one closing period. For example, "Dev0
                // Error: Bad x." matches, while "Dev0 Error: Bad x.." or text padded with NULs
                // does not.
                Assert.Matches(@"^Dev0 Error: [^\0]*[^.]\.$", input.ErrorMessage);
                input.errorCode = 1;
                Assert.Equal("Dev0 Error: Device connection error.", input.ErrorMessage);
                input.errorCode = 2007;
                // For this code only the ending of the message is checked.
                Assert.EndsWith("already in use by TracerDAQ.", input.ErrorMessage);
                // An error that opens no dialog keeps its code and message too.
                InstrumentException error = new InstrumentException(InstrumentErrorCodeType.UniversalLibraryErrorCode, 29, input.ErrorMessage, ErrorAction.NoAction);
                // The exception keeps the 29 it was built with, even though its message came from
                // code 2007, so the code and the message are carried independently.
                Assert.Equal(29, error.ErrorCode);
                Assert.Equal(input.ErrorMessage, error.ErrorMessage);
            }
        }

        /// <summary>
        /// Each row gives a value, its units and the expected text. 1234 Hz divided by 1000 is
        /// 1.234, shown as 1.23kHz; 0.0125 V times 1000 is 12.5, shown as 12.5mV. Zero still keeps
        /// two decimals, giving 0.00Hz.
        /// </summary>
        [Theory]
        [InlineData(1234f, "Hz", "1.23kHz")]
        [InlineData(0.0125f, "V", "12.5mV")]
        [InlineData(0f, "Hz", "0.00Hz")]
        public void MeasureStringWritesEngineeringNotation(float value, string units, string text)
        {
            Assert.Equal(text, Utility.MeasureString(value, units));
        }

        [Fact]
        public void ParseDataArrayTakesChannelsByScans()
        {
            float[,] fresh;
            // With a channel count of 2, the 2×3 array is read as two rows of three values each,
            // and the result keeps that same shape. Success is reported by the returned string "No
            // Errors" rather than by an exception.
            Assert.Equal("No Errors", Utility.ParseDataArray(new double[,] { { 1, 2, 3 }, { 4, 5, 6 } }, 2, out fresh));
            Assert.Equal(new float[,] { { 1, 2, 3 }, { 4, 5, 6 } }, fresh);
            // A single row cannot supply 2 channels, so any message other than "No Errors" is
            // expected. A string passed in place of an array is rejected the same way.
            Assert.NotEqual("No Errors", Utility.ParseDataArray(new double[,] { { 1, 2, 3 } }, 2, out fresh));
            Assert.NotEqual("No Errors", Utility.ParseDataArray("1,2,3", 1, out fresh));
        }

        [Fact]
        public void SmartAdjustStepsAndStaysWithinItsLimits()
        {
            float value = 9.95f;
            // A Fine step up moves 9.95 to 9.96, inside the ±10 limits. The comparison uses 3
            // decimals because 9.96 is not exact as a float.
            Utility.SmartAdjust(ref value, 10f, -10f, AdjustLevel.Fine, AdjustDirection.Up);
            Assert.Equal(9.96f, value, 3);
            // A Coarse step up from 9.96 ends exactly on the upper limit of 10 and not above it,
            // so this comparison is exact with no precision argument.
            Utility.SmartAdjust(ref value, 10f, -10f, AdjustLevel.Coarse, AdjustDirection.Up);
            Assert.Equal(10f, value);
        }

        [Fact]
        public void ChannelGroupValidationKeepsTheValidFieldsAndReportsTheOthers()
        {
            using (RateGenerator generator = new RateGenerator())
            {
                // Channel 0 asks for 50 Hz at 25% duty and channel 1 for 100 Hz at 50% duty.
                ChannelGroup group = new ChannelGroup(5, new Channel(true, new Pulse(50f, 25f, PulseState.Low)),
                    new Channel(true, new Pulse(100f, 50f, PulseState.Low)));
                System.Collections.Generic.List<string> errors = new System.Collections.Generic.List<string>();
                // The handler is attached before the group is assigned, because the errors it
                // collects are expected by the time the assignment returns. The cast throws
                // InvalidCastException if any reported exception is not an InstrumentException.
                generator.ErrorOccurred += (sender, e) => errors.Add(((InstrumentException)e.Exception).ErrorMessage);
                generator.ChannelGroup = group;
                // Only channel 0's frequency must appear among the errors. Its duty cycle of 25
                // still arrives, so one rejected field does not stop the channel's other fields
                // from being applied.
                Assert.Contains(errors, message => message.Contains("Channel0.Pulse.Frequency"));
                Assert.Equal(25f, generator.ChannelGroup.GetChannel(0).Pulse.DutyCycle);
            }
        }
    }
}
