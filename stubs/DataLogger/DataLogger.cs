// A stand-in for the driver's reader of data-logger files, which cannot be had here. It holds
// only the members that StripChartDownloader calls and reads this plain binary layout
// (little-endian):
//   int32 sample interval in seconds, int32 sample count,
//   int32 start date (year << 16 | month << 8 | day),
//   int32 start time, 24-hour (hour << 16 | minute << 8 | second),
//   int32 AI channel count n, then n pairs of int32 (channel number, units: 0 temperature in
//   degrees Celsius, 1 unscaled), int32 CJC channel count, int32 DIO channel count,
//   then per sample: n float32 AI values, the CJC float32 values, the DIO int32 values.
// The time zone preference is not applied: the file's time is local time.
using System;
using System.IO;

namespace TracerDAQ.Applications
{
    public class ErrorInfo
    {
        public enum ErrorInfoValues { NoErrors, FileReadError }

        public ErrorInfoValues Value;

        internal ErrorInfo(ErrorInfoValues value) { Value = value; }
    }

    public class DataLogger
    {
        public string FileName;
        private Enums.TimeFormat m_TimeFormat = Enums.TimeFormat.TwelveHour;
        private Enums.TempScale m_TempScale = Enums.TempScale.Celsius;

        public DataLogger(string fileName) { FileName = fileName; }

        public void SetPreferences(Enums.TimeFormat timeFormat, Enums.TimeZone timeZone, Enums.TempScale tempScale)
        {
            m_TimeFormat = timeFormat;
            m_TempScale = tempScale;
        }

        /// <summary>
        /// In the twelve-hour format the time is (pm << 24 | hour % 12 << 16 | minute << 8 | second).
        /// </summary>
        public ErrorInfo GetSampleInfo(ref int interval, ref int count, ref int startDate, ref int startTime)
        {
            try
            {
                int[] header = ReadHeader(4);
                interval = header[0];
                count = header[1];
                startDate = header[2];
                startTime = header[3];
                int hour = (startTime >> 16) & 0xFF;
                if (m_TimeFormat == Enums.TimeFormat.TwelveHour)
                    startTime = (startTime & 0xFFFF) | ((hour % 12) << 16) | ((hour >= 12 ? 1 : 0) << 24);
                return new ErrorInfo(ErrorInfo.ErrorInfoValues.NoErrors);
            }
            catch (Exception)
            {
                return new ErrorInfo(ErrorInfo.ErrorInfoValues.FileReadError);
            }
        }

        public void GetAIChannelCount(ref int count) { count = ReadHeader(5)[4]; }

        public void GetAIInfo(ref int[] channelNumbers, ref int[] units)
        {
            int[] header = ReadHeader(5);
            header = ReadHeader(5 + 2 * header[4]);
            for (int i = 0; i < header[4]; i++)
            {
                channelNumbers[i] = header[5 + 2 * i];
                units[i] = header[6 + 2 * i];
            }
        }

        public void GetCJCInfo(ref int count) { count = Counts()[1]; }

        public void GetDIOInfo(ref int count) { count = Counts()[2]; }

        public void ReadAIChannels(int start, int count, ref float[] data)
        {
            int[] counts = Counts();
            int[] header = ReadHeader(5 + 2 * counts[0]);
            float[] target = data;
            ReadSamples(start, count, 0, counts[0], delegate (BinaryReader reader, int sample, int channel)
            {
                float value = reader.ReadSingle();
                target[sample * counts[0] + channel] = header[6 + 2 * channel] == 0 ? Convert(value) : value;
            });
        }

        public void ReadCJCChannels(int start, int count, ref float[] data)
        {
            int[] counts = Counts();
            float[] target = data;
            ReadSamples(start, count, counts[0], counts[1], delegate (BinaryReader reader, int sample, int channel)
            {
                target[sample * counts[1] + channel] = Convert(reader.ReadSingle());
            });
        }

        public void ReadDIOChannels(int start, int count, ref int[] data)
        {
            int[] counts = Counts();
            int[] target = data;
            ReadSamples(start, count, counts[0] + counts[1], counts[2], delegate (BinaryReader reader, int sample, int channel)
            {
                target[sample * counts[2] + channel] = reader.ReadInt32();
            });
        }

        private float Convert(float celsius)
        {
            if (m_TempScale == Enums.TempScale.Fahrenheit) return celsius * 1.8f + 32f;
            if (m_TempScale == Enums.TempScale.Kelvin) return celsius + 273.15f;
            return celsius;
        }

        private int[] ReadHeader(int words)
        {
            using (BinaryReader reader = new BinaryReader(File.OpenRead(FileName)))
            {
                int[] header = new int[words];
                for (int i = 0; i < words; i++)
                    header[i] = reader.ReadInt32();
                return header;
            }
        }

        /// <summary>AI, CJC and DIO channel counts.</summary>
        private int[] Counts()
        {
            int ai = ReadHeader(5)[4];
            int[] header = ReadHeader(7 + 2 * ai);
            return new int[] { ai, header[5 + 2 * ai], header[6 + 2 * ai] };
        }

        private delegate void ValueReader(BinaryReader reader, int sample, int channel);

        /// <summary>
        /// Reads count samples from start on, for the channels that begin at offset (in values)
        /// within each sample's record. Samples past the end of the file are left as they are.
        /// </summary>
        private void ReadSamples(int start, int count, int offset, int channels, ValueReader read)
        {
            int[] counts = Counts();
            long dataStart = 4 * (7 + 2 * counts[0]);
            long record = 4 * (counts[0] + counts[1] + counts[2]);
            using (BinaryReader reader = new BinaryReader(File.OpenRead(FileName)))
            {
                for (int sample = 0; sample < count; sample++)
                {
                    long position = dataStart + (start + sample) * record + 4 * offset;
                    if (position + 4 * channels > reader.BaseStream.Length)
                        break;
                    reader.BaseStream.Position = position;
                    for (int channel = 0; channel < channels; channel++)
                        read(reader, sample, channel);
                }
            }
        }
    }
}
