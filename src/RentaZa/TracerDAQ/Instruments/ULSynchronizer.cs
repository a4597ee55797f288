/*
 * Every driver call from the instruments goes through one shared object. The static initializer
 * builds a single instance and GetULSynchronizer hands it out. Each wrapper holds the lock only
 * for the length of one driver call. Most wrappers pass their arguments straight through, so ref
 * and out values come back exactly as the driver wrote them. The analog and digital reads instead
 * move the driver's 16-bit or 32-bit unsigned result into a wider caller type after the lock is
 * released. No wrapper keeps state between calls, so callers must put their own sequences of calls
 * in order.
 */
namespace RentaZa.TracerDAQ.Instruments
{
    /// <summary>
    /// The one object through which the controllers call the driver. Every call takes the same
    /// lock, so calls from the UI thread and the scan threads never reach the driver at once. Each
    /// method forwards to the matching MccDaq import and returns the driver's error code.
    /// </summary>
    internal class ULSynchronizer
    {
        /// <summary>
        /// Built once, when the class is first used. With the private constructor this is the only
        /// instance, so syncRoot below is in effect one lock for the whole process.
        /// </summary>
        private static readonly ULSynchronizer instance = new ULSynchronizer();
        /// <summary>
        /// Private, so no code outside this class can lock on it and lengthen the waits. A driver
        /// call that does not return until its work ends holds every other thread back for that
        /// long.
        /// </summary>
        private readonly object syncRoot = new object();

        /// <summary>
        /// Private, so that no second instance, with a second lock, can be made.
        /// </summary>
        private ULSynchronizer() { }

        /// <summary>
        /// Returns the same object on every call and needs no set-up step before first use.
        /// </summary>
        internal static ULSynchronizer GetULSynchronizer()
        {
            return instance;
        }

        /// <summary>
        /// functionType tells the driver which background operation of the device to stop.
        /// </summary>
        internal int StopBackground(int deviceID, MccDaq.FunctionType functionType)
        {
            lock (syncRoot)
            {
                return MccDaq.StopBackground(deviceID, functionType);
            }
        }

        /// <summary>
        /// The driver fills in status, curCount and curIndex. Because this takes the same lock as
        /// the scan calls, a poll never runs in the middle of a start or stop on another thread.
        /// </summary>
        internal int GetStatus(int deviceID, ref MccDaq.Status status, ref int curCount, ref int curIndex,
            MccDaq.FunctionType functionType)
        {
            lock (syncRoot)
            {
                return MccDaq.GetStatus(deviceID, ref status, ref curCount, ref curIndex, functionType);
            }
        }

        /// <summary>
        /// rate is passed by reference, so any value the driver writes into it is what the caller
        /// reads afterwards.
        /// </summary>
        internal int AiScan(int deviceID, int lowChan, int highChan, int count, ref int rate, int gain,
            int memHandle, MccDaq.Options options)
        {
            lock (syncRoot)
            {
                return MccDaq.AiScan(deviceID, lowChan, highChan, count, ref rate, gain, memHandle, options);
            }
        }

        /// <summary>
        /// Same pattern as AiScan, with rate again passed by reference.
        /// </summary>
        internal int AoScan(int deviceID, int lowChan, int highChan, int count, ref int rate, int gain,
            int memHandle, MccDaq.Options options)
        {
            lock (syncRoot)
            {
                return MccDaq.AoScan(deviceID, lowChan, highChan, count, ref rate, gain, memHandle, options);
            }
        }

        /// <summary>The driver reads 16-bit counts; they are handed back widened.</summary>
        internal int AIn(int deviceID, int channel, int gain, out long adcValue)
        {
            ushort value;
            int errorCode;
            lock (syncRoot)
            {
                // Only the driver call is inside the lock. The widening below touches just locals
                // and the out parameter, so it needs no lock.
                errorCode = MccDaq.Ain(deviceID, channel, gain, out value);
            }
            // Widening ushort to long keeps the count unsigned: 65535 stays 65535 and never
            // becomes -1.
            adcValue = value;
            return errorCode;
        }

        internal int AIn32(int deviceID, int channel, int gain, out long adcValue, MccDaq.Options options)
        {
            uint value;
            int errorCode;
            lock (syncRoot)
            {
                errorCode = MccDaq.Ain32(deviceID, channel, gain, out value, options);
            }
            // A uint can reach 4294967295, which does not fit an int, so the result is handed out
            // as long.
            adcValue = value;
            return errorCode;
        }

        internal int Vin(int deviceID, int channel, int gain, out float voltage, MccDaq.Options options)
        {
            // The out parameter must be assigned before it can go to the driver by ref. If the
            // driver leaves it unwritten, the caller gets 0.
            voltage = 0.0f;
            lock (syncRoot)
            {
                return MccDaq.Vin(deviceID, channel, gain, ref voltage, options);
            }
        }

        internal int Tin(int deviceID, int channel, int scale, out float tempValue, MccDaq.Options options)
        {
            lock (syncRoot)
            {
                // tempValue goes straight to the driver as out, so only the driver assigns it.
                return MccDaq.Tin(deviceID, channel, scale, out tempValue, options);
            }
        }

        /// <summary>
        /// The driver writes one value per channel from lowChan to highChan, starting at
        /// dataBuffer, so it must be the first element of an array that long.
        /// </summary>
        internal int TiScan(int deviceID, int lowChan, int highChan, int scale, ref float dataBuffer,
            MccDaq.Options options)
        {
            lock (syncRoot)
            {
                return MccDaq.TiScan(deviceID, lowChan, highChan, scale, ref dataBuffer, options);
            }
        }

        /// <summary>
        /// count is passed as given and nothing here compares it with the lengths of channelQueue
        /// or scaleQueue, so callers must keep it within both.
        /// </summary>
        internal int LoadQueue(int deviceID, short[] channelQueue, short[] scaleQueue, int count)
        {
            lock (syncRoot)
            {
                return MccDaq.LoadQueue(deviceID, channelQueue, scaleQueue, count);
            }
        }

        /// <summary>
        /// The thresholds travel as 16-bit unsigned values, 0 to 65535.
        /// </summary>
        internal int SetTrigger(int deviceID, int trigType, ushort lowThreshold, ushort highThreshold)
        {
            lock (syncRoot)
            {
                return MccDaq.SetTrigger(deviceID, trigType, lowThreshold, highThreshold);
            }
        }

        internal int SelectSignal(int deviceID, MccDaq.Direction direction, MccDaq.Signal signal, int connection,
            int polarity)
        {
            lock (syncRoot)
            {
                return MccDaq.SelectSignal(deviceID, direction, signal, connection, polarity);
            }
        }

        /// <summary>
        /// Every argument goes by value, so nothing comes back except the error code.
        /// </summary>
        internal int SetDaqTrigger(int deviceID, int trigSource, int trigSense, int trigChan, int chanType,
            int gain, float level, float variance, int trigEvent)
        {
            lock (syncRoot)
            {
                return MccDaq.SetDaqTrigger(deviceID, trigSource, trigSense, trigChan, chanType, gain, level,
                    variance, trigEvent);
            }
        }

        /// <summary>
        /// rate, preTrigCount and totalCount are all passed by reference, so the caller reads back
        /// whatever the driver leaves in each one.
        /// </summary>
        internal int DaqInScan(int deviceID, short[] channelArray, short[] channelTypeArray,
            short[] channelGainArray, int channelCount, ref int rate, ref int preTrigCount, ref int totalCount,
            int memHandle, MccDaq.Options options)
        {
            lock (syncRoot)
            {
                return MccDaq.DaqInScan(deviceID, channelArray, channelTypeArray, channelGainArray, channelCount,
                    ref rate, ref preTrigCount, ref totalCount, memHandle, options);
            }
        }

        /// <summary>
        /// Unlike DaqInScan, only rate goes by reference here; totalCount is passed by value.
        /// </summary>
        internal int DaqOutScan(int deviceID, short[] channelArray, short[] channelTypeArray,
            short[] channelGainArray, int channelCount, ref int rate, int totalCount, int memHandle,
            MccDaq.Options options)
        {
            lock (syncRoot)
            {
                return MccDaq.DaqOutScan(deviceID, channelArray, channelTypeArray, channelGainArray, channelCount,
                    ref rate, totalCount, memHandle, options);
            }
        }

        /// <summary>
        /// The driver writes count values starting at tempValueArray, so it must be an element of
        /// an array with room for them.
        /// </summary>
        internal int GetTCValues(int deviceID, short[] channelArray, short[] channelTypeArray, int channelCount,
            int memHandle, int firstPoint, int count, int scale, ref float tempValueArray)
        {
            lock (syncRoot)
            {
                return MccDaq.GetTCValues(deviceID, channelArray, channelTypeArray, channelCount, memHandle,
                    firstPoint, count, scale, ref tempValueArray);
            }
        }

        /// <summary>
        /// counterNumber is a short here, while the other counter wrappers take an int.
        /// </summary>
        internal int CConfigScan(int deviceID, short counterNumber, int mode, int debounceTime,
            int debounceTrigger, int edge, int tickSize, int mapCounter)
        {
            lock (syncRoot)
            {
                return MccDaq.CConfigScan(deviceID, counterNumber, mode, debounceTime, debounceTrigger, edge,
                    tickSize, mapCounter);
            }
        }

        internal int WriteByteToRegister(int deviceID, int registerOffset, int registerValue)
        {
            lock (syncRoot)
            {
                return MccDaq.WriteByteToRegister(deviceID, registerOffset, registerValue);
            }
        }

        /// <summary>
        /// frequency goes by reference, so the caller reads back the value the driver leaves in it.
        /// </summary>
        internal int TimerOutStart(int deviceID, int timerNumber, ref double frequency)
        {
            lock (syncRoot)
            {
                return MccDaq.TimerOutStart(deviceID, timerNumber, ref frequency);
            }
        }

        internal int TimerOutStop(int deviceID, int timerNumber)
        {
            lock (syncRoot)
            {
                return MccDaq.TimerOutStop(deviceID, timerNumber);
            }
        }

        /// <summary>
        /// frequency, dutyCycle and initialDelay go by reference. options is a plain int here, not
        /// MccDaq.Options as in the scan wrappers.
        /// </summary>
        internal int PulseOutStart(int deviceID, int timerNumber, ref double frequency, ref double dutyCycle,
            uint pulseCount, ref double initialDelay, int idleState, int options)
        {
            lock (syncRoot)
            {
                return MccDaq.PulseOutStart(deviceID, timerNumber, ref frequency, ref dutyCycle, pulseCount,
                    ref initialDelay, idleState, options);
            }
        }

        internal int PulseOutStop(int deviceID, int timerNumber)
        {
            lock (syncRoot)
            {
                return MccDaq.PulseOutStop(deviceID, timerNumber);
            }
        }

        /// <summary>
        /// loadValue is unsigned 32-bit, so register values above int.MaxValue can be given.
        /// </summary>
        internal int CLoad(int deviceID, int regNumber, uint loadValue)
        {
            lock (syncRoot)
            {
                return MccDaq.CLoad(deviceID, regNumber, loadValue);
            }
        }

        internal int CClear(int deviceID, int counterNumber)
        {
            lock (syncRoot)
            {
                return MccDaq.CClear(deviceID, counterNumber);
            }
        }

        /// <summary>
        /// countValue comes back through the ref parameter.
        /// </summary>
        internal int CIn(int deviceID, int counterNumber, ref int countValue)
        {
            lock (syncRoot)
            {
                return MccDaq.CIn(deviceID, counterNumber, ref countValue);
            }
        }

        /// <summary>
        /// Forwards to MccDaq.Config9513Counter, whose name differs from this wrapper's.
        /// </summary>
        internal int Config9513(int deviceID, int counterNumber, int countSource, bool outputEnabled,
            bool recycleEnabled)
        {
            lock (syncRoot)
            {
                return MccDaq.Config9513Counter(deviceID, counterNumber, countSource, outputEnabled, recycleEnabled);
            }
        }

        internal int Config8254(int deviceID, int counterNumber)
        {
            lock (syncRoot)
            {
                return MccDaq.Config8254Counter(deviceID, counterNumber);
            }
        }

        internal int DConfig(int deviceID, int portNum, MccDaq.Direction direction)
        {
            lock (syncRoot)
            {
                return MccDaq.DConfig(deviceID, portNum, direction);
            }
        }

        /// <summary>
        /// Forwards to the DConfig overload that takes bitNum, so setting the direction of a port
        /// and of a single bit share one import name.
        /// </summary>
        internal int DConfigBit(int deviceID, int portNum, int bitNum, MccDaq.Direction direction)
        {
            lock (syncRoot)
            {
                return MccDaq.DConfig(deviceID, portNum, bitNum, direction);
            }
        }

        /// <summary>The driver reads 16 bits; they are handed back widened.</summary>
        internal int DIn(int deviceID, int portNum, ref int portValue)
        {
            // The caller's int is cast to 16 bits only so that it can go by ref. After the call,
            // the driver's 16-bit value is widened back, so portValue ends in the range 0 to
            // 65535.
            ushort value = (ushort)portValue;
            int errorCode;
            lock (syncRoot)
            {
                errorCode = MccDaq.DIn(deviceID, portNum, ref value);
            }
            portValue = value;
            return errorCode;
        }

        internal int DBitIn(int deviceID, int portNum, int bitNum, ref int bitValue)
        {
            // Same narrowing and widening as DIn, for one bit of the port.
            ushort value = (ushort)bitValue;
            int errorCode;
            lock (syncRoot)
            {
                errorCode = MccDaq.DBitIn(deviceID, portNum, bitNum, ref value);
            }
            bitValue = value;
            return errorCode;
        }

        internal int DOut(int deviceID, int portNum, ushort portValue)
        {
            lock (syncRoot)
            {
                // portValue is already 16-bit, so it goes straight through.
                return MccDaq.DOut(deviceID, portNum, portValue);
            }
        }
    }
}
