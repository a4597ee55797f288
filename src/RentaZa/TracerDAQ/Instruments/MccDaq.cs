using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security;

using Microsoft.Win32;

#pragma warning disable 1591    // http://msdn.microsoft.com/en-us/library/441722ys(vs.80).aspx

namespace RentaZa.TracerDAQ.Instruments
{
/// <summary>
/// <para>Wrapper class for the RentaZa Unvesal Library.</para>
/// <para>Be sure the .NET property "Allow unsafe code" is turned on.</para>
/// <para>Divide DLLImport functions into three categories for FxCop, place them near other functions like them:</para>
/// <list type="table">
/// <item><term>"Functions that obtain information on the system or on the MCC boards installed."</term></item>
/// <item><term>"Functions that perform an immediate data input or output operation."</term></item>
/// <item><term>"Functions that perform background data operations, as well as those that facilitate background operations."</term></item>
/// </list>
/// </summary>
internal class MccDaq
{
    /// <summary>Key portion of device description string returned by MCC driver.</summary>
    private const string deviceString = "Dev";
    
    /// <summary>List of devices found by driver.</summary>
    private static readonly List<string> deviceList = new List<string>();

    // Hide public constructors for this class with utility functions.
    private MccDaq() { }

    // --- Functions that obtain information on the system or on the MCC boards installed ---
    /// <summary>Gets the number of resources accross all attached boards.</summary>
    /// <param name="refresh">Whether or not the list should be refreshed.</param>
    /// <returns>The number of resources found.</returns>
    [DllImport("daqdevinfo.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl), 
    SuppressUnmanagedCodeSecurity]
    internal static extern int GetNumberOfResources(bool refresh);

    /// <summary>Get the specified resource info for all devices attached.</summary>
    /// <param name="index">Device number.</param>
    /// <param name="mccDaqInfo">The <see cref="ResourceInfo"/> structure array to consume the data.</param>
    [DllImport("daqdevinfo.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl), 
    SuppressUnmanagedCodeSecurity]
    internal static extern void GetResourceInfo(int index, ref ResourceInfo mccDaqInfo);

    /// <summary>Get a pointer to the resource info for a device.</summary>
    /// <param name="index">Device number.</param>
    /// <returns>A pointer to <see cref="ResourceInfo"/> structure array with resource data.</returns>
    [DllImport("daqdevinfo.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl), 
    SuppressUnmanagedCodeSecurity]
    internal static extern IntPtr GetResourceInfoPointer(int index);

    /// <summary>Get the function info for a device.</summary>
    /// <param name="deviceID">The board number in InstaCal.</param>
    /// <param name="functionType">The function type to query.</param>
    /// <param name="functionInfo">The <see cref="FunctionInfo"/> structure to consume the data.</param>
    [DllImport("daqdevinfo.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl), 
    SuppressUnmanagedCodeSecurity]
    internal static extern void GetFunctionInfo(int deviceID,
        [MarshalAs(UnmanagedType.I4)] FunctionType functionType, ref FunctionInfo functionInfo);

    /// <summary>Allocate a buffer from the driver.</summary>
    /// <param name="bufferSize">Elements to allocate for the buffer.</param>
    /// <returns>Handle to allocated memory.</returns>
    [DllImport("daqdevinfo.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl), 
    SuppressUnmanagedCodeSecurity]
    internal static extern int StdBufAlloc(int bufferSize);

    /// <summary>Release the driver's buffer handle.</summary>
    /// <param name="memoryHandle">Handle to allocated memory.</param>
    [DllImport("daqdevinfo.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl), 
    SuppressUnmanagedCodeSecurity]
    internal static extern void StdBufFree(int memoryHandle);

    /// <summary>
    /// The return value is marshaled as a single byte, not the default 4-byte Win32 BOOL.
    /// </summary>
    [DllImport("daqdevinfo.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl), 
    SuppressUnmanagedCodeSecurity]
    [return: MarshalAs(UnmanagedType.U1)]
    internal static extern bool RequiresScanRateCalculation(int deviceType);

    /// <summary>
    /// The channels array is passed as a native int array, and channelCount says how many entries
    /// the driver reads from it.
    /// </summary>
    [DllImport("daqdevinfo.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl), 
    SuppressUnmanagedCodeSecurity]
    internal static extern double GetCalculatedScanRate(int deviceType, int deviceID, int[] channels,
        int channelCount);

    /// <summary>
    /// This query takes the device type, not the board number.
    /// </summary>
    [DllImport("daqdevinfo.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl),
    SuppressUnmanagedCodeSecurity]
    internal static extern int GetWidthOfHighSpeedPort(int deviceType, int portNumber);

    /// <summary>Counter output clock info struct for marshaling fixed float arrays from unmanaged code.</summary>
    internal struct CounterOutputClockInfo
    {
        /// <summary>
        /// Each array is marshaled inline as exactly 20 floats, so the array assigned here must
        /// have 20 elements before marshaling; a null or different-length array does not match the
        /// native layout.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 20, ArraySubType = UnmanagedType.R4)]
        public float[] coBaseClock;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 20, ArraySubType = UnmanagedType.R4)]
        public float[] coMaxHWPacedRate;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 20, ArraySubType = UnmanagedType.R4)]
        public float[] coMinHWPacedRate;
    }

    /// <summary>Gets the counter output clock info.</summary>
    [DllImport("daqdevinfo.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl), 
    SuppressUnmanagedCodeSecurity]
    internal static extern void GetCounterOutputClockInfo(int deviceID,
        ref CounterOutputClockInfo counterOutputClockInfo);

    /// <summary>Gets the composite input device type.</summary>
    [DllImport("daqdevinfo.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl), 
    SuppressUnmanagedCodeSecurity]
    internal static extern int GetCompositeInputDeviceType(int deviceID);

    /// <summary>Struct describing the digital input ports.</summary>
    public struct PortInfo
    {
        /// <summary>The port number.</summary>
        public int portNumber;
        /// <summary>
        /// This field is laid out immediately after portNumber and must keep this order to match
        /// the native struct.
        /// </summary>
        public int startingBit;
    }

    /// <summary>Gets the digital input port info.</summary>
    [DllImport("daqdevinfo.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl), 
    SuppressUnmanagedCodeSecurity]
    internal static extern int GetDiPortInfo(int deviceID, int index, ref PortInfo portInfo);

    /// <summary>Gets the digital output port info.</summary>
    [DllImport("daqdevinfo.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl), 
    SuppressUnmanagedCodeSecurity]
    internal static extern int GetDoPortInfo(int deviceID, int index, ref PortInfo portInfo);

    // --- Functions that stop background data operations ---

    /// <summary>Function that either kills all running background functions for the specified board, or
    /// kills a single function specified by the type parameter.</summary>
    /// <param name="functionType">The function type to halt.</param>
    [DllImport("cbw32.dll", EntryPoint = "cbStopIOBackground"), 
    SuppressUnmanagedCodeSecurity]
    internal static extern int StopBackground(int deviceID, [MarshalAs(UnmanagedType.I4)] FunctionType functionType);

    // --- Functions that perform an immediate data input or output operation ---

    /// <summary>Performs an immediate input from a digital port on a DAQ board.</summary>
    /// <param name="deviceID">The device number in InstaCal.</param>
    /// <param name="portNum">The digital port number to be read.</param>
    /// <param name="portValue">The digital value read from the port.</param>
    [DllImport("cbw32.dll", EntryPoint = "cbDIn"), 
    SuppressUnmanagedCodeSecurity]
    internal static extern int DIn(int deviceID, int portNum, ref ushort portValue);

    /// <summary>Performs an immediate inputfrom a single bit of a digital port on a DAQ board.</summary>
    /// <param name="deviceID">The device number in InstaCal.</param>
    /// <param name="portNum">The digital port number to be read.</param>
    /// <param name="bitNum">The digital bit number to be read.</param>
    /// <param name="portValue">The digital value read from the port.</param>
    [DllImport("cbw32.dll", EntryPoint = "cbDBitIn")]
    [SuppressUnmanagedCodeSecurity]
    internal static extern int DBitIn(int deviceID, int portNum, int bitNum, ref ushort portValue);

    /// <summary>Performs an immediate output to a digital port on a DAQ board.</summary>
    /// <param name="deviceID">The device number in InstaCal.</param>
    /// <param name="portNum">The digital port number.</param>
    /// <param name="portValue">The digital value read from the port.</param>
    [DllImport("cbw32.dll", EntryPoint = "cbDOut"), 
    SuppressUnmanagedCodeSecurity]
    internal static extern int DOut(int deviceID, int portNum, ushort portValue);

    /// <summary>Configure all the bits of a digital port as input or output.</summary>
    /// <param name="deviceID">The device number in InstaCal.</param>
    /// <param name="portNum">The digital port number to be configured.</param>
    /// <param name="direction">The direction of the specified digital port.</param>
    [DllImport("cbw32.dll", EntryPoint = "cbDConfigPort"), 
    SuppressUnmanagedCodeSecurity]
    internal static extern int DConfig(int deviceID, int portNum, 
        [MarshalAs(UnmanagedType.I4)] Direction direction);
    
    /// <summary>Configure an individual bit of a digital port as input or output.</summary>
    /// <param name="deviceID">The device number in InstaCal.</param>
    /// <param name="portNum">The digital port number to be configured.</param>
    /// <param name="bitNum">The digital bit number to be configured.</param>
    /// <param name="direction">The direction of the specified digital port.</param>
    [DllImport("cbw32.dll", EntryPoint = "cbDConfigBit"),
    SuppressUnmanagedCodeSecurity]
    internal static extern int DConfig(int deviceID, int portNum, int bitNum, 
        [MarshalAs(UnmanagedType.I4)] Direction direction);
    
    // --- Functions that perform background data operations ---

    /// <summary>Allocate a buffer from the driver.</summary>
    /// <param name="bufferSize">Elements to allocate for the buffer.</param>
    /// <returns>Handle to allocated memory.</returns>
    [DllImport("cbw32.dll", EntryPoint = "cbWinBufAlloc"),
    SuppressUnmanagedCodeSecurity]
    internal static extern int WinBufAlloc(int bufferSize);

    /// <summary>Allocate a buffer from the driver.</summary>
    /// <param name="bufferSize">Elements to allocate for the buffer.</param>
    /// <returns>Handle to allocated memory.</returns>
    [DllImport("cbw32.dll", EntryPoint = "cbWinBufAlloc32")]
    [SuppressUnmanagedCodeSecurity]
    internal static extern int WinBufAlloc32(int bufferSize);

    /// <summary>Allocate a buffer from the driver.</summary>
    /// <param name="bufferSize">Elements to allocate for the buffer.</param>
    /// <returns>Handle to allocated memory.</returns>
    [DllImport("cbw32.dll", EntryPoint = "cbWinBufAlloc64"), 
    SuppressUnmanagedCodeSecurity]
    internal static extern int WinBufAlloc64(int bufferSize);

    /// <summary>Release the driver's buffer handle.</summary>
    /// <param name="memoryHandle">Handle to allocated memory.</param>
    [DllImport("cbw32.dll", EntryPoint = "cbWinBufFree"), 
    SuppressUnmanagedCodeSecurity]
    internal static extern int WinBufFree(int memoryHandle);

    /// <summary>Take a reading on an A/D input channel (16-bit version).</summary>
    /// <param name="deviceID">The device number in InstaCal.</param>
    /// <param name="Chan">The analog channel to read.</param>
    /// <param name="gain">The range or gain code for the channel.</param>
    /// <param name="adcValue">The A/D value read.</param>
    [DllImport("cbw32.dll", EntryPoint = "cbAIn"), 
    SuppressUnmanagedCodeSecurity]
    internal static extern int Ain(int deviceID, int Chan, int gain, out ushort adcValue);

    /// <summary>Take a reading on an A/D, TC, CJC or DT input channel (32-bit version).</summary>
    /// <param name="deviceID">The device number in InstaCal.</param>
    /// <param name="Chan">The analog channel to read.</param>
    /// <param name="gain">The range or gain code for the channel.</param>
    /// <param name="adcValue">The A/D value read.</param>
    /// <param name="options">Allows customization of the operation by a combination of the constant flags.</param>
    [DllImport("cbw32.dll", EntryPoint = "cbAIn32"), 
    SuppressUnmanagedCodeSecurity]
    internal static extern int Ain32(int deviceID, int Chan, int gain, out uint adcValue,
        [MarshalAs(UnmanagedType.I4)] Options options);

    /// <summary>Takes a voltage reading on an analog input channel.</summary>
    /// <param name="adcValue">The A/D value read.</param>
    /// <param name="options">Allows customization of the operation by a combination of the constant flags.</param>
    [DllImport("cbw32.dll", EntryPoint = "cbVIn"), 
    SuppressUnmanagedCodeSecurity]
    internal static extern int Vin(int deviceID, int Chan, int gain, ref float adcValue,
        [MarshalAs(UnmanagedType.I4)] Options options);

    /// <summary>Performs either a muliple channel analog input scan or a continuous single channel analog input scan.</summary>
    /// <param name="lowChan">The lowest channel in the scan.</param>
    /// <param name="highChan">The highest channel in the scan.</param>
    /// <param name="count">The total number of readings for the scan.</param>
    /// <param name="rate">The sampling rate in samples per second per channel.</param>
    /// <param name="gain">The range or gain to be used.</param>
    /// <param name="memHandle">Handle for Windows buffer to store data in.</param>
    /// <param name="options">Allows customization of the operation by a combination of the constant flags.</param> 
    [DllImport("cbw32.dll", EntryPoint = "cbAInScan"), 
    SuppressUnmanagedCodeSecurity]
    internal static extern int AiScan(int deviceID, int lowChan, int highChan, int count, ref int rate, int gain, 
        int memHandle, [MarshalAs(UnmanagedType.I4)] Options options);

    /// <summary>Performs an analog output scan.</summary>
    /// <param name="deviceID">The device number.</param>
    /// <param name="lowChan">The lowest channel in the scan.</param>
    /// <param name="highChan">The highest channel in the scan.</param>
    /// <param name="count">The total number of readings in the scan.</param>
    /// <param name="rate">The sampling rate in samples per second per channel.</param>
    /// <param name="gain">The range or gain to be used.</param>
    /// <param name="memHandle">Handle for Windows buffer to store data in.</param>
    /// <param name="options">Allows customization of the operation by a combination of the constant flags.</param>
    [DllImport("cbw32.dll", EntryPoint = "cbAOutScan"), 
    SuppressUnmanagedCodeSecurity]
    internal static extern int AoScan(int deviceID, int lowChan, int highChan, int count, ref int rate, int gain,
        int memHandle, [MarshalAs(UnmanagedType.I4)] Options options);

    /// <summary>Output a value to an analog output channel.</summary>
    /// <param name="deviceID">The device number in InstaCal.</param>
    /// <param name="channel">The analog output channel.</param>
    /// <param name="gain">the range or gain code for the channel.</param>
    /// <param name="dacValue">The D/A value to write.</param>
    [DllImport("cbw32.dll", EntryPoint = "cbAOut"), 
    SuppressUnmanagedCodeSecurity]
    internal static extern int AOut(int deviceID, int channel, int gain, int dacValue);

    /// <summary>Reads a range of temperature input channels.</summary>
    /// <param name="highChan">The highest channel in the scan.</param>
    [DllImport("cbw32.dll", EntryPoint = "cbTInScan"), 
    SuppressUnmanagedCodeSecurity]
    internal static extern int TiScan(int deviceID, int lowChan, int highChan, int scale, ref float dataBuffer,
        [MarshalAs(UnmanagedType.I4)] Options options);
    
    /// <summary>Perform an immediate input from a temperature input channel.</summary>
    /// <param name="deviceID">The device number in InstaCal.</param>
    /// <param name="channel">The temperature channel number.</param>
    /// <param name="scale">Temperature scale.</param>
    /// <param name="tempValue">The temperature value.</param>
    /// <param name="options">Allows customization of the operation by a combination of the constant flags.</param>
    [DllImport("cbw32.dll", EntryPoint = "cbTIn"), 
    SuppressUnmanagedCodeSecurity]
    internal static extern int Tin(int deviceID, int channel, int scale, out float tempValue,
        [MarshalAs(UnmanagedType.I4)] Options options);

    /// <summary>Gets the status of the operation on the 32-bit DAQ device and the 
    /// current count and index of the A/D converter.</summary>
    /// <param name="deviceID">The device number in InstaCal.</param>
    /// <param name="status">The operation status.</param>
    /// <param name="curCount">The current sample count in the operation (the number of samples collected or generated).</param>
    /// <param name="curIndex">The index (the value in the FIFO memory buffer) from which the A/D is currently sampling.</param>
    /// <param name="functionType">Identifies the type of operation.</param>
    [DllImport("cbw32.dll", EntryPoint = "cbGetIOStatus"), 
    SuppressUnmanagedCodeSecurity]
    internal static extern int GetStatus(int deviceID, [MarshalAs(UnmanagedType.I2)] ref Status status, ref int curCount,
        ref int curIndex, [MarshalAs(UnmanagedType.I4)] FunctionType functionType);

    /// <summary>Loads the A/D channel gain queue and the A/D input mode.</summary>
    /// <param name="deviceID">The device number in InstaCal.</param>
    /// <param name="channQueue">The list of channels.</param>
    /// <param name="scaleQueue">The list of scale.</param>
    /// <param name="count">The number of channels and gains in the lists.</param>
    [DllImport("cbw32.dll", EntryPoint = "cbALoadQueue"), 
    SuppressUnmanagedCodeSecurity]
    internal static extern int LoadQueue(int deviceID, short[] channQueue, short[] scaleQueue, int count);

    /// <summary>Sets the desired initial counter value or loads the counter output with a new value.</summary>
    /// <param name="deviceID">The device number in InstaCal.</param>
    /// <param name="regNumber">The counter number.</param>
    /// <param name="loadValue">The value to load into the counter.</param>
    [DllImport("cbw32.dll", EntryPoint = "cbCLoad32"), 
    SuppressUnmanagedCodeSecurity]
    internal static extern int CLoad(int deviceID, int regNumber, uint loadValue);

    /// <summary>
    /// Clears the given counter on the board. Like the other driver calls, it returns the driver's
    /// error code.
    /// </summary>
    [DllImport("cbw32.dll", EntryPoint = "cbCClear"), 
    SuppressUnmanagedCodeSecurity]
    internal static extern int CClear(int deviceID, int counterNumber);

    /// <summary>Reads the current value.</summary>
    /// <param name="deviceID">The device number in InstaCal.</param>
    /// <param name="counterNumber">The counter number.</param>
    /// <param name="countValue">The current value.</param>
    [DllImport("cbw32.dll", EntryPoint = "cbCIn32"), 
    SuppressUnmanagedCodeSecurity]
    internal static extern int CIn(int deviceID, int counterNumber, ref Int32 countValue);

    /// <summary>
    /// The two bool arguments use the default 4-byte BOOL marshaling, because no MarshalAs is given
    /// here.
    /// </summary>
    [DllImport("daqdevinfo.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl), 
    SuppressUnmanagedCodeSecurity]
    internal static extern int Config9513Counter(int deviceID, int counterNumber, int countSource,
        bool outputEnabled, bool recycleEnabled);

    /// <summary>
    /// This configuration call lives in daqdevinfo.dll and uses the Cdecl calling convention.
    /// </summary>
    [DllImport("daqdevinfo.dll", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl), 
    SuppressUnmanagedCodeSecurity]
    internal static extern int Config8254Counter(int deviceID, int counterNumber);

    /// <summary>Starts a callback at the specified frequency.</summary>
    /// <param name="deviceID">The device number in InstaCal.</param>
    /// <param name="timerNumber">The timer number.</param>
    /// <param name="frequency">The frequency of the callback.</param>
    [DllImport("cbw32.dll", EntryPoint = "cbTimerOutStart"), 
    SuppressUnmanagedCodeSecurity]
    internal static extern int TimerOutStart(int deviceID, int timerNumber, ref double frequency);
    
    /// <summary>Stops the 'heartbeat' callback. </summary>
    /// <param name="deviceID">The device number in InstaCal.</param>
    /// <param name="timerNumber">The timer number.</param>
    [DllImport("cbw32.dll", EntryPoint = "cbTimerOutStop"), 
    SuppressUnmanagedCodeSecurity]
    internal static extern int TimerOutStop(int deviceID, int timerNumber);

    /// <summary>Reads the value of a port on the specified device.</summary>
    /// <param name="deviceID">The device number in InstaCal.</param>
    /// <param name="registerOffset">Address of the register to read.</param>
    [DllImport("cbw32.dll", EntryPoint = "cbInByte"), 
    SuppressUnmanagedCodeSecurity]
    internal static extern int ReadByteFromRegister(int deviceID, int registerOffset);

    /// <summary>Writes a value to the specified port on the specified device.</summary>
    /// <param name="deviceID">The device number in InstaCal.</param>
    /// <param name="registerOffset">Address of the register to read.</param>
    /// <param name="registerValue">The value to write.</param>
    [DllImport("cbw32.dll", EntryPoint = "cbOutByte"), 
    SuppressUnmanagedCodeSecurity]
    internal static extern int WriteByteToRegister(int deviceID, int registerOffset, int registerValue);

    /// <summary>Returns the error message corresponding to a specific error code.</summary>
    /// <param name="errorCode">The error code of the error message desired.</param>
    /// <param name="errorMessage">The returned error message.</param>
    [DllImport("cbw32.dll", EntryPoint = "cbGetErrMsg"),
    SuppressUnmanagedCodeSecurity]
    internal static extern int GetErrMsg(int errorCode, [MarshalAs(UnmanagedType.VBByRefStr)] ref string errorMessage);

    /// <summary>Sets the digital I/O parameters for an external trigger input.</summary>
    /// <param name="deviceID">The device number in InstaCal.</param>
    /// <param name="trigType">The trigger type.</param>
    /// <param name="lowThreshold">The low threshold.</param>
    /// <param name="highThreshold">The high threshold.</param>
    [DllImport("cbw32.dll", EntryPoint = "cbSetTrigger", 
    PreserveSig = true), 
    SuppressUnmanagedCodeSecurity]
    internal static extern int SetTrigger(int deviceID, int trigType, UInt16 lowThreshold, UInt16 highThreshold);

    /// <summary>Sets analog I/O parameters for an external trigger input.</summary>
    /// <param name="deviceID">The device number in InstaCal.</param>
    /// <param name="trigSource">The trigger source for the specified device.</param>
    /// <param name="trigSense">The trigger mode or polarity for the specified device.</param>
    /// <param name="trigChan">
    /// <para>The analog channel number to obtain trigger values from.</para>
    /// <para>If the channel type specified is Trig_AO then this field specifies the AO channel that will be the analog 
    /// trigger source.</para>
    /// </param>
    /// <param name="chanType">
    /// <para>Specifies the type of channel specified in TrigChan.</para>
    /// <para>Use one of the following constants for this field:</para>
    /// <list type="bullet">
    /// <item>
    /// <term>Trig_AI: AI channel</term>
    /// </item>
    /// <item>
    /// <term>Trig_AO: AO channel</term>
    /// </item>
    /// </list>
    /// </param>
    /// <param name="gain">The range for the channel specified in TrigChan.</param>
    /// <param name="level">
    /// <para>The analog trigger threshold value.</para>
    /// <para>This value must be a floating point number between -10 and 10 to specify the analog voltage trigger value or a floating 
    /// point number between 0 and 100 to specify the analog trigger threshold as a percent value.</para>
    /// <para>Default setting is 0 volts.</para>
    /// </param>
    /// <param name="variance">
    /// <para>The analog trigger variance value.</para>
    /// <para>This value must be a floating point number between -10 and 10 to specify the analog trigger variance value in volts
    /// or a floating point number between 0 and 100 to specify the analog trigger variance as a percent value.</para>
    /// <para>Default setting is 0 volts (or 0%, depending on whether you specified a voltage or percent for the level parameter).</para>
    /// </param>
    /// <param name="trigEvent">
    /// <para>The analog trigger event value.</para>
    /// <para>The following are acceptable event combinations for the specific trigger source:
    /// Trig SE - TRIG_HIGH</para>
    /// <para>Trig SE - TRIG_RISING</para>
    /// <para>Trig SE - TRIG_LOW</para>
    /// <para>Trig SE - TRIG_FALLING</para>
    /// <para>Trig TE - TRIG_ABOVE</para>
    /// <para>Trig TE - TRIG_BELOW</para>
    /// <para>Trig Win - TRIG_POS_EDGE</para>
    /// <para>Trig Win - TRIG_NEG_EDGE</para>
    /// </param>
    [DllImport("cbw32.dll", EntryPoint = "cbDaqSetTrigger"),
    SuppressUnmanagedCodeSecurity]
    internal static extern int SetDaqTrigger(int deviceID, int trigSource, int trigSense, int trigChan, int chanType,
        int gain, float level, float variance, int trigEvent);

    /// <summary>Connects the desired signal to the type of signal specified.</summary>
    /// <param name="deviceID">The device number in InstaCal.</param>
    /// <param name="direction">Source or destination.</param>
    /// <param name="signal">The desired signal.</param>
    /// <param name="connection">Specifies the connection point for the selected signal.</param>
    /// <param name="polarity">Specifies the polarity of the selected signal.</param>
    [DllImport("cbw32.dll", EntryPoint = "cbSelectSignal"), 
    SuppressUnmanagedCodeSecurity]
    internal static extern int SelectSignal(int deviceID, [MarshalAs(UnmanagedType.I4)] Direction direction,
        [MarshalAs(UnmanagedType.I4)] Signal signal, int connection, int polarity);

    /// <summary>Gets information about the specified board.</summary>
    /// <param name="infoType">Type of configuration information to be retrieved.
    /// Refer to the Universal Library User's Guide.</param>
    /// <param name="deviceID">The device number.</param>
    /// <param name="devNum">The number of the configuration item to be reported.</param>
    /// <param name="configItem">Identifies the specific configuration item.
    /// Refer to the Universal Library User's Guide for valid values.</param>
    /// <param name="configValue">The current value of the configuration parameter.</param>
    [DllImport("cbw32.dll", EntryPoint = "cbGetConfig"), 
    SuppressUnmanagedCodeSecurity]
    internal static extern int GetConfig(int infoType, int deviceID, int devNum, int configItem, ref int configValue);

    /// <summary>Sets registry information for the specified board.</summary>
    /// <param name="infoType">Type of configuration information to be retrieved.</param>
    /// <param name="deviceID">The device number in InstaCal.</param>
    /// <param name="devNum">The number of the configuration item to be reported.</param>
    /// <param name="configItem">Identifies the specific configuration item.</param>
    /// <param name="configValue">The current value of the configuration parameter.</param>
    [DllImport("cbw32.dll", EntryPoint = "cbSetConfig"), 
    SuppressUnmanagedCodeSecurity]
    internal static extern int SetConfig(int infoType, int deviceID, int devNum, int configItem, int configValue);

    /// <summary>Saves registry information for the specified board.</summary>
    [DllImport("cbw32.dll", EntryPoint = "cbSaveConfig"),
    SuppressUnmanagedCodeSecurity]
    internal static extern int SaveConfig(string fileName);

    /// <summary>Loads the registry information for the specified board.</summary>
    [DllImport("cbw32.dll", EntryPoint = "cbLoadConfig"),
    SuppressUnmanagedCodeSecurity]
    internal static extern int LoadConfig(string fileName);

    /// <summary>Performs a background analog input scan.</summary>
    /// <param name="deviceID">The device number in InstaCal.</param>
    /// <param name="memHandle">Handle for Windows buffer to store data in - must be via cbWinBufAlloc or cbWinBufAlloc32.</param>
    /// <param name="options">Allows customization of the operation by a combination of the constant flags.</param>
    [DllImport("cbw32.dll", EntryPoint = "cbDaqInScan"),
    SuppressUnmanagedCodeSecurity]
    internal static extern int DaqInScan(int deviceID, short[] channelArray, short[] channelTypeArray,
        short[] channelGainArray, int channelCount, ref int rate, ref int preTrigCount, ref int totalCount, int memHandle,
        [MarshalAs(UnmanagedType.I4)] Options options);

    /// <summary>Performs a background output scan.</summary>
    /// <param name="deviceID">The device number in InstaCal.</param>
    /// <param name="memHandle">Handle for Windows buffer to store data in.</param>
    /// <param name="options">Allows customization of the operation by a combination of the constant flags.</param>
    [DllImport("cbw32.dll", EntryPoint = "cbDaqOutScan"),
    SuppressUnmanagedCodeSecurity]
    internal static extern int DaqOutScan(int deviceID, short[] channelArray, short[] channelTypeArray,
        short[] channelGainArray, int channelCount, ref int rate, int totalCount, int memHandle,
        [MarshalAs(UnmanagedType.I4)] Options options);

    /// <summary>Configures a counter for background input (event counting).</summary>
    /// <param name="deviceID">The device number in InstaCal.</param>
    [DllImport("cbw32.dll", EntryPoint = "cbCConfigScan"),
    SuppressUnmanagedCodeSecurity]
    internal static extern int CConfigScan(int deviceID, short counterNumber, int mode, int debounceTime,
        int debounceTrigger, int edge, int tickSize, int mapCounter);
        
    /// <summary>(Windows only) Instructs the driver to covert the specified number of TC or DT channels and transfer the values to 
    /// memory, without sampling the thermocouple.</summary>
    /// <param name="deviceID">The device number in InstaCal.</param>
    /// <param name="channelArray">Ignored for DT Connect.</param>
    /// <param name="channelTypeArray">Ignored for DT Connect.</param>
    /// <param name="memHandle">Handle for Windows buffer to store data in.</param>
    /// <param name="firstPoint">Index into the data buffer of the first data value to be transferred.</param>
    /// <param name="count">The number of samples (not points) to convert - usually equal to the channel count.</param>
    /// <param name="scale">Specifies the scale of the data returned in TempValue.</param>
    /// <param name="tempValueArray">The array to hold the linearized data.</param>
    [DllImport("cbw32.dll", EntryPoint = "cbGetTCValues"),
    SuppressUnmanagedCodeSecurity]
    internal static extern int GetTCValues(int deviceID, short[] channelArray, short[] channelTypeArray,
        int channelCount, int memHandle, int firstPoint, int count, int scale, ref float tempValueArray);

    /// <summary>Performs a background pulse output operation.</summary>
    /// <param name="BoardNum">The device number in InstaCal.</param>
    /// <param name="TimerNum">Timer to use for the pulse output operation (InstaCal).</param>
    /// <param name="Frequency">
    /// <para>Input, output if Executing is TRUE on entry - the suggested frequency of the pulse 
    /// train in pulses per second; InstaCal will change this value if the suggested frequency
    /// cannot be achieved; use cbGetStatus to obtain the actual frequency value.</para>
    /// </param>
    /// <param name="DutyCycle">
    /// <para>Input, output if Executing is TRUE on entry - a value between zero and one (inclusive) that controls the duty cycle of the generated
    /// pulse train; use one to generate a square wave pulse train and zero for a narrow strobe output;
    /// InstaCal will change this value if the suggested duty cycle cannot be achieved; use cbGetStatus to obtain the 
    /// actual duty cycle value.
    /// Default: 0.5</para>
    /// </param>
    /// <param name="PulseCount">The number of pulses to generate; this value is ignored unless Options contains the
    /// BurstMode flag; the pulse count is ignored if this function is operating in continuous mode.
    /// Default: 0</param>
    /// <param name="InitialDelay">
    /// <para>Input, output if Executing is TRUE on entry - the initial delay between enabling the output and the generation of the first pulse; this 
    /// value is ignored unless Options contains the BurstMode flag bit; InstaCal will change this value if the
    /// suggested initial delay cannot be achieved; use cbGetStatus to obtain the actual initial delay value.</para>
    /// </param>
    /// <param name="IdleState">
    /// <para>The idle state of the generated pulse train: IDLE_LOW or TIL_IDLE_LOW - the pulse is high going,
    /// IDLE_HIGH or TIL_IDLE_HIGH - the pulse is low going.</para>
    /// </param>
    /// <param name="options">Options is a 32-bit integer value containing a combination of constant flags that configure the rest of this function. See the User's Guide.</param>
    [DllImport("cbw32.dll", EntryPoint = "cbPulseOutStart"),
    SuppressUnmanagedCodeSecurity]
    internal static extern int PulseOutStart(int BoardNum, int TimerNum, ref double Frequency, ref double DutyCycle,
        uint PulseCount, ref double InitialDelay, int IdleState, int options);

    /// <summary>Stops the current pulse output operation.</summary>
    /// <param name="BoardNum">The device number in InstaCal.</param>
    /// <param name="TimerNum">Board-specific timer number to use for the pulse output operation.</param>
    [DllImport("cbw32.dll", EntryPoint = "cbPulseOutStop"),
    SuppressUnmanagedCodeSecurity]
    internal static extern int PulseOutStop(int BoardNum, int TimerNum);

    // --- Managed helper functions ---

    /// <summary>Loads the driver configuration file from the InstaCal installation folder.</summary>
    internal static void LoadConfig()
    {
        string companyKey = string.Empty;
        string installPath = string.Empty;
        string companyName = ULPropsInfo.companyName;
        if (companyName == null)
            return;

        // A company name containing both words is cut just before "Corporation"; the -1 also drops
        // the separating space. For example, "RentaZa Corporation" becomes "RentaZa". Any other
        // name leaves companyKey empty, so the key path has an empty segment.
        if (companyName.Contains("RentaZa") && companyName.Contains("Corporation"))
            companyKey = companyName.Remove(companyName.IndexOf("Corporation") - 1);

        string keyPath = string.Format("SOFTWARE\\{0}\\Instacal & Universal Library", companyKey);
        RegistryKey key = Registry.LocalMachine.OpenSubKey(keyPath);
        if (key != null)
        {
            // GetValue returns null when "Path" is absent, and then ToString throws here. The
            // stored path is joined directly to "cb.cfg" below, so it must already end with a
            // separator.
            installPath = key.GetValue("Path").ToString();
            Version osVersion = Environment.OSVersion.Version;
            // On OS major version 6 the config file is looked for under ProgramData instead of
            // Program Files. Other major versions use the registry path unchanged.
            if (osVersion.Major == 6)
                installPath = installPath.Replace("Program Files", "ProgramData");
            // This calls the single-string driver overload, not this parameterless method. The
            // driver's return code is ignored.
            LoadConfig(installPath + "cb.cfg");
            key.Close();
        }
    }

    /// <summary>Determines whether the specified board is attached.</summary>
    /// <param name="boardNumber">The board number in InstaCal.</param>
    /// <param name="refresh">Whether or not the configuration and the resource list should be refreshed.</param>
    /// <returns>True if the board was found.</returns>
    internal static bool DeviceDetected(int boardNumber, bool refresh)
    {
        // The configuration is reloaded before the resource query, so a refreshed list reflects
        // the current config file.
        if (refresh)
            LoadConfig();

        // The refreshing overload is called directly, so driver exceptions propagate here instead
        // of becoming null.
        ResourceInfo[] resources = GetResourceInfos(refresh);
        foreach (ResourceInfo resource in resources)
        {
            // Both the record type and the board number must match, because channel records carry
            // the same deviceID as their board.
            if (resource.type == ResourceType.Device && resource.deviceID == boardNumber)
                return true;
        }
        return false;
    }

    /// <summary>Counts the channels of a function type on the specified board.</summary>
    /// <param name="boardNumber">The board number in InstaCal.</param>
    /// <param name="functionType">The function type to count channels for.</param>
    /// <returns>The number of channels found.</returns>
    internal static int GetDeviceChannels(int boardNumber, FunctionType functionType)
    {
        // This uses the non-refreshing query, so the counts reflect the driver's current cached
        // resource list.
        ResourceInfo[] resources = GetResourceInfos();
        ResourceType channelType;
        switch (functionType)
        {
            case FunctionType.Ai:
                channelType = ResourceType.AiChannel;
                break;
            case FunctionType.Ao:
                channelType = ResourceType.AoChannel;
                break;
            case FunctionType.Ci:
                channelType = ResourceType.CiChannel;
                break;
            case FunctionType.Co:
                channelType = ResourceType.CoChannel;
                break;
            case FunctionType.Di:
                channelType = ResourceType.DiChannel;
                break;
            case FunctionType.Do:
                channelType = ResourceType.DoChannel;
                break;
            case FunctionType.Ti:
                channelType = ResourceType.TiChannel;
                break;
            // Function types without a matching channel resource (None, Compi, Compo, Cjc) always
            // report zero channels.
            default:
                return 0;
        }

        int channelCount = 0;
        foreach (ResourceInfo resource in resources)
        {
            // A channel is counted only when its type matches exactly and it belongs to this
            // board. The combined AllInputChannels and AllOutputChannels values never match a
            // single record.
            if (resource.type == channelType && resource.deviceID == boardNumber)
                channelCount++;
        }
        return channelCount;
    }

    /// <summary>Determines whether the specified board supports composite input or output.</summary>
    /// <param name="boardNumber">The board number in InstaCal.</param>
    [Obfuscation(Exclude = false)]
    internal static bool IsCompositeDevice(int boardNumber)
    {
        string deviceName = string.Empty;
        string companyName = ULPropsInfo.companyName;
        // The same company-name trimming as in LoadConfig is applied, so both methods build
        // registry paths from the same key name. Unlike LoadConfig, a null company name throws
        // here.
        if (companyName.Contains("RentaZa") && companyName.Contains("Corporation"))
            companyName = companyName.Remove(companyName.IndexOf("Corporation") - 1);

        ResourceInfo[] resources = GetResourceInfos();
        for (int i = 0; i < resources.Length; i++)
        {
            if (resources[i].type == ResourceType.Device && resources[i].deviceID == boardNumber)
            {
                // If no Device record matches, deviceName stays empty and the key path ends at
                // "Hardware Info\".
                deviceName = resources[i].name;
                break;
            }
        }

        // This key is read from the current user's hive, while LoadConfig reads the local machine
        // hive. If the key is missing, the board is reported as not composite.
        RegistryKey key = Registry.CurrentUser.OpenSubKey(
            "SOFTWARE\\" + companyName + "\\Daq Device\\Hardware Info\\" + deviceName);
        if (key == null)
            return false;
        byte[] inputSupport = (byte[])key.GetValue("compositeInputSupport");
        byte[] outputSupport = (byte[])key.GetValue("compositeOutputSupport");
        // Only the first byte of each value is used, and any nonzero byte counts as support. The
        // device is composite if either input or output support is set. A missing value counts as
        // no support. The key is never closed.
        return (inputSupport != null && Convert.ToBoolean(inputSupport[0])) |
            (outputSupport != null && Convert.ToBoolean(outputSupport[0]));
    }

    /// <summary>Gets the descriptions of the devices found by the last resource query.</summary>
    [Obfuscation(Exclude = false)]
    internal static string[] GetDevices()
    {
        return deviceList.ToArray();
    }

    /// <summary>Builds a readable error message for a driver error code.</summary>
    /// <param name="deviceID">The device number in InstaCal.</param>
    /// <param name="errorCode">The error code returned by the driver.</param>
    [Obfuscation(Exclude = false)]
    internal static string GetErrorMessage(int deviceID, int errorCode)
    {
        string message;
        // Error code 1 gets a fixed connection message instead of the driver's text.
        if (errorCode == 1)
        {
            message = deviceString + deviceID.ToString(CultureInfo.InvariantCulture) + " Error: Device connection error.";
        }
        else
        {
            // The string is pre-filled with 256 NUL characters so it can serve as a writable
            // buffer for the VBByRefStr marshaling. The padding that remains after the driver
            // writes its text is trimmed below.
            message = new string('\0', 256);
            GetErrMsg(errorCode, ref message);
            message = deviceString + deviceID.ToString(CultureInfo.InvariantCulture) + " Error: " +
                message.TrimEnd('\0');
            // A trailing period is added only when missing, so messages always end with exactly
            // one terminal period.
            if (!message.EndsWith("."))
                message += ".";
        }
        return message;
    }

    /// <summary>Gets the resource info for all attached devices without refreshing the list.</summary>
    /// <returns>The resources found, or null if the driver could not be queried.</returns>
    internal static ResourceInfo[] GetResourceInfos()
    {
        try
        {
            // Any driver failure, such as a missing DLL, becomes null instead of an exception.
            // Callers that enumerate the result directly, including DeviceDetected when refresh is
            // false, GetDeviceChannels and IsCompositeDevice, will throw on null.
            return GetResourceInfos(false);
        }
        catch (Exception)
        {
            return null;
        }
    }

    /// <summary>Gets the resource info for all attached devices and rebuilds the device list.</summary>
    /// <param name="refresh">Whether or not the list should be refreshed.</param>
    internal static ResourceInfo[] GetResourceInfos(bool refresh)
    {
        // The pointer-based read is tried first. Calling GetResourceInfoPointer(0) once is a
        // probe: if the entry point cannot be called, the exception turns on the by-ref
        // GetResourceInfo fallback for every index.
        bool usePointer = true;
        // The device list is rebuilt from scratch on every query, so GetDevices reflects only the
        // most recent call, including one that failed partway.
        deviceList.Clear();
        // The array is sized from the driver's count before any record is read. A count of zero
        // gives an empty array and an empty device list.
        ResourceInfo[] resources = new ResourceInfo[GetNumberOfResources(refresh)];
        try
        {
            GetResourceInfoPointer(0);
        }
        catch (Exception)
        {
            usePointer = false;
        }

        for (int i = 0; i < resources.Length; i++)
        {
            resources[i] = new ResourceInfo();
            if (usePointer)
            {
                IntPtr resourcePointer = GetResourceInfoPointer(i);
                CopyUnmangedResourcesToManagedResources(resourcePointer, ref resources[i]);
            }
            else
            {
                GetResourceInfo(i, ref resources[i]);
            }

            // Only Device records go into the list. Channel, range and port records are returned
            // in the array but are not listed.
            if (resources[i].type == ResourceType.Device)
                deviceList.Add(string.Format("dev {0} : {1}", resources[i].deviceID, resources[i].name));
        }
        return resources;
    }

    /// <summary>Copies a resource info record from driver memory into a managed structure.</summary>
    /// <param name="unmanagedResourceInfo">Pointer to the driver's resource info record.</param>
    /// <param name="managedResourceInfo">The structure to fill.</param>
    internal static unsafe void CopyUnmangedResourcesToManagedResources(IntPtr unmanagedResourceInfo,
        ref ResourceInfo managedResourceInfo)
    {
        byte* data = (byte*)unmanagedResourceInfo.ToPointer();

        // The driver record is read at fixed offsets: six 4-byte fields (type, deviceID, mask,
        // code, upperLimit, lowerLimit) take bytes 0 to 23, four 1-byte flags take bytes 24 to 27,
        // and the name starts at byte 28. The offsets must match the driver's packed layout and
        // the field order of ResourceInfo below; reordering either one shifts every later field.
        managedResourceInfo.type = (ResourceType)(*(int*)data);
        data += 4;
        managedResourceInfo.deviceID = *(int*)data;
        data += 4;
        managedResourceInfo.mask = *(int*)data;
        data += 4;
        managedResourceInfo.code = *(int*)data;
        data += 4;
        managedResourceInfo.upperLimit = *(float*)data;
        data += 4;
        managedResourceInfo.lowerLimit = *(float*)data;
        data += 4;

        // Each flag is one byte, matching the U1 marshaling on ResourceInfo, so any nonzero byte
        // reads as true.
        managedResourceInfo.compositeChannel = *data++ != 0;
        managedResourceInfo.compositeTrigger = *data++ != 0;
        managedResourceInfo.bitwiseConfigurable = *data++ != 0;
        managedResourceInfo.extClock = *data++ != 0;

        // The name is a fixed 36 byte ANSI field terminated by the first zero byte.
        char[] name = new char[36];
        // Once the first zero byte is seen, every later byte is ignored even if it is nonzero, so
        // stale data after the terminator never reaches the name. An all-zero field gives an empty
        // name.
        bool terminated = false;
        int length = 0;
        for (int i = 0; i < name.Length; i++)
        {
            if (data[i] != 0 && !terminated)
                name[length++] = (char)data[i];
            else
                terminated = true;
        }
        // Only the copied characters are used, so the unused tail of the 36-slot array never
        // appears in the name.
        managedResourceInfo.name = new string(name, 0, length);
    }

    /// <summary>Maps a channel resource type to its function type.</summary>
    /// <param name="channelType">The channel resource type.</param>
    internal static FunctionType ChannelToFunctionType(ResourceType channelType)
    {
        // Resource types that are not channels (Device, ranges, ports and the combined channel
        // masks) map to FunctionType.None.
        FunctionType functionType = FunctionType.None;
        switch (channelType)
        {
            case ResourceType.AiChannel:
                functionType = FunctionType.Ai;
                break;
            case ResourceType.TiChannel:
                functionType = FunctionType.Ti;
                break;
            case ResourceType.DiChannel:
                functionType = FunctionType.Di;
                break;
            case ResourceType.CiChannel:
                functionType = FunctionType.Ci;
                break;
            case ResourceType.AoChannel:
                functionType = FunctionType.Ao;
                break;
            case ResourceType.DoChannel:
                functionType = FunctionType.Do;
                break;
            case ResourceType.CoChannel:
                functionType = FunctionType.Co;
                break;
        }
        return functionType;
    }

    /// <summary>Describes a channel selected for acquisition.</summary>
    internal class ChannelInfo
    {
        public ResourceType type;
        public int deviceID;
        public int mask;
        public int channel;
        public int dataIndex;
        public int scale;
        public float requestedUpperLimit;
        public float requestedLowerLimit;
        public float upperLimit;
        public float lowerLimit;
        public bool valid;
    }

    /// <summary>Resource info struct for marshaling from unmanaged code.</summary>
    internal struct ResourceInfo
    {
        /// <summary>
        /// This matches the outer class's deviceString. It is repeated so the struct can prefix its
        /// own device names.
        /// </summary>
        private const string deviceString = "Dev";

        /// <summary>
        /// Field order and sizes must match both the driver's struct and the offsets in
        /// CopyUnmangedResourcesToManagedResources.
        /// </summary>
        [MarshalAs(UnmanagedType.I4)]
        public ResourceType type;
        public int deviceID;
        public int mask;
        public int code;
        public float upperLimit;
        public float lowerLimit;
        [MarshalAs(UnmanagedType.U1)]
        public bool compositeChannel;
        [MarshalAs(UnmanagedType.U1)]
        public bool compositeTrigger;
        [MarshalAs(UnmanagedType.U1)]
        public bool bitwiseConfigurable;
        [MarshalAs(UnmanagedType.U1)]
        public bool extClock;
        /// <summary>
        /// The name is a 36-character inline field, so the marshaled struct size depends on this
        /// SizeConst.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 36)]
        public string name;

        public override string ToString()
        {
            if (type == ResourceType.Device)
                return deviceString + deviceID.ToString(CultureInfo.InvariantCulture).PadRight(4) + name;
            return name;
        }
    }

    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    internal enum AIChannelType
    {
        /// <summary>
        /// Channel types in the composite output scan list (DaqOutScan): Se for an analog output
        /// channel, Disabled for a digital output port. The values are the subsystem codes that
        /// MccDaqController names ANALOG and DIGITAL16.
        /// </summary>
        Se = 0,
        Disabled = 2,
    }

    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    internal enum BoardInfo
    {
        /// <summary>
        /// Configuration items of InfoType.BOARDINFO, passed to GetConfig as plain integers.
        /// </summary>
        BOARDTYPE = 1,
        CURGAIN = 3,
        BASECLOCK = 4,
        SENSORTYPE = 5,
        TCTYPE = 347,
    }

    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    internal enum ChannelType
    {
        /// <summary>
        /// Kind of counter behind a CI channel, given in the mask of its CiChannel resource.
        /// </summary>
        Ctr32 = 1,
        Ctr = 2,
        CtrEvent = 5,
        CtrFreq = 6,
    }

    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    internal enum CounterInfo
    {
        /// <summary>
        /// Configuration items of InfoType.CTRINFO, passed to GetConfig as plain integers.
        /// </summary>
        COUNTERTYPE = 2,
    }

    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    internal enum CounterType
    {
        /// <summary>
        /// These values are passed to the driver as plain integers and must match its constants.
        /// The value 8 is not defined.
        /// </summary>
        Ctr8254 = 1,
        Ctr9513 = 2,
        Ctr8536 = 3,
        Ctr7266 = 4,
        CtrEvent = 5,
        CtrScan = 6,
        CtrTimer = 7,
        PulseTimer = 9,
        CTR16 = 10,
        CTRDAC = 11,
        CTR16A = 12,
    }

    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    internal enum Direction
    {
        /// <summary>
        /// SignalIn and DigitalIn share the value 2, so converting 2 back to a name or testing
        /// equality cannot tell them apart.
        /// </summary>
        SignalIn = 2,
        SignalOut = 4,
        DigitalIn = 2,
        DigitalOut = 1,
    }

    /// <summary>Function info struct for marshaling from unmanaged code.</summary>
    internal struct FunctionInfo
    {
        public int numberOfChannels;
        public int numberOfRanges;
        public int maxCount;
        public int minBufferSize;
        public int packetSize;
        public int config;
        public int extClockOnlyFlags;
        public int minOutputSampleCount;
        public int winBufAllocSize;
        public float maxThroughput;
        public float maxHWPacedRate;
        public float minHWPacedRate;
        public float maxSWPacedRate;
        public float minSWPacedRate;
        public float baseClock;
        [MarshalAs(UnmanagedType.U1)]
        public bool extClockSupport;
        [MarshalAs(UnmanagedType.U1)]
        public bool triggerSupport;
        [MarshalAs(UnmanagedType.U1)]
        public bool basicDigitalEdgeTriggerSupport;
        [MarshalAs(UnmanagedType.U1)]
        public bool basicDigitalLevelTriggerSupport;
        [MarshalAs(UnmanagedType.U1)]
        public bool basicAnalogEdgeTriggerSupport;
        [MarshalAs(UnmanagedType.U1)]
        public bool gatedDigitalLevelTriggerSupport;
        [MarshalAs(UnmanagedType.U1)]
        public bool gatedAnalogLevelTriggerSupport;
        [MarshalAs(UnmanagedType.U1)]
        public bool gatedAnalogHysteresisTriggerSupport;
        [MarshalAs(UnmanagedType.U1)]
        public bool gatedAnalogWindowTriggerSupport;
        [MarshalAs(UnmanagedType.U1)]
        public bool compositeTriggerSupport;
        [MarshalAs(UnmanagedType.U1)]
        public bool pretrigSupport;
        [MarshalAs(UnmanagedType.U1)]
        public bool pacerSupport;
        [MarshalAs(UnmanagedType.U1)]
        public bool burstSupport;
        [MarshalAs(UnmanagedType.U1)]
        public bool simultSupport;
        [MarshalAs(UnmanagedType.U1)]
        public bool routingSupport;
        [MarshalAs(UnmanagedType.U1)]
        public bool dataReverse;
        [MarshalAs(UnmanagedType.U1)]
        public bool chanParityRequired;
        [MarshalAs(UnmanagedType.U1)]
        public bool contigMemoryRequired;
        [MarshalAs(UnmanagedType.U1)]
        public bool channelQueueSupport;
        [MarshalAs(UnmanagedType.U1)]
        public bool scaleQueueSupport;
        [MarshalAs(UnmanagedType.U1)]
        public bool individualScaleSupport;
        [MarshalAs(UnmanagedType.U1)]
        public bool dutyCycleSupport;
        [MarshalAs(UnmanagedType.U1)]
        public bool countUp;
        [MarshalAs(UnmanagedType.U1)]
        public bool configIsDiff;
        [MarshalAs(UnmanagedType.U1)]
        public bool singlePtConcurrentSupport;
        [MarshalAs(UnmanagedType.U1)]
        public bool sharedWithAnalogChannels;
        [MarshalAs(UnmanagedType.U1)]
        public bool programmableCounterEdgeSupport;
        [MarshalAs(UnmanagedType.U1)]
        public bool supportsAiAndTiRanges;
        [MarshalAs(UnmanagedType.U1)]
        public bool supportsHiResRate;
        [MarshalAs(UnmanagedType.U1)]
        public bool supportsTEDs;
        [MarshalAs(UnmanagedType.U1)]
        public bool queueRequiresContiguousChannels;
        [MarshalAs(UnmanagedType.U1)]
        public bool supportsSingleEnded;
        [MarshalAs(UnmanagedType.U1)]
        public bool supportsDifferential;
        [MarshalAs(UnmanagedType.U1)]
        public bool individualChannelConfigSupport;
        /// <summary>
        /// The placeholders keep the managed struct the same size and layout as the driver's
        /// struct. Removing them would shift or truncate the data the driver writes.
        /// </summary>
        [MarshalAs(UnmanagedType.U1)]
        public bool placeholder1;
        [MarshalAs(UnmanagedType.U1)]
        public bool placeholder2;
        public int placeholder3;
    }

    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    internal enum FunctionType
    {
        /// <summary>
        /// These are marshaled as 4-byte ints and must match the driver's function-type codes.
        /// </summary>
        None = 0,
        Ai = 1,
        Ao = 2,
        Di = 3,
        Do = 4,
        Ci = 5,
        Compi = 6,
        Compo = 7,
        Co = 8,
        Ti = 9,
        Cjc = 10,
    }

    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    internal enum InfoType
    {
        /// <summary>
        /// Kinds of configuration information, the first argument of GetConfig.
        /// </summary>
        BOARDINFO = 2,
        CTRINFO = 4,
    }

    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    internal enum Options
    {
        /// <summary>
        /// These values are bit flags that can be OR'd together; each one except Default is a
        /// distinct single bit.
        /// </summary>
        Default = 0,
        Background = 1,
        Continuous = 2,
        ConvertData = 8,
        ScaleData = 16,
        SingleIO = 32,
        ExtTrigger = 16384,
        Simultaneous = 512,
        BurstMode = 4096,
        ExtClock = 4,
        HiResRate = 2097152,
    }

    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    internal enum ResourceType
    {
        /// <summary>
        /// Each value is a single bit, so the types can be combined into masks.
        /// </summary>
        None = 0,
        Device = 1,
        TriggerSource = 2,
        TrigEdge = 4,
        AiRange = 8,
        TiRange = 16,
        AoRange = 32,
        DiRange = 64,
        DoRange = 128,
        CiRange = 256,
        AiChannel = 512,
        TiChannel = 1024,
        DiChannel = 2048,
        CiChannel = 4096,
        AoChannel = 8192,
        DoChannel = 16384,
        CoChannel = 32768,
        DiPort = 65536,
        DoPort = 131072,
        /// <summary>
        /// 7680 is AiChannel | TiChannel | DiChannel | CiChannel (512 + 1024 + 2048 + 4096).
        /// </summary>
        AllInputChannels = 7680,
        /// <summary>
        /// 24576 is AoChannel | DoChannel (8192 + 16384). CoChannel is not included.
        /// </summary>
        AllOutputChannels = 24576,
    }

    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    internal enum Scale
    {
        /// <summary>
        /// Range codes of CI channels: Count reports raw counts. Count must stay above NoScale.
        /// </summary>
        NoScale = 5,
        Count = 6,
    }

    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    internal enum SensorType
    {
        /// <summary>
        /// Sensor of a temperature channel, as GetConfig reports it for BoardInfo.SENSORTYPE.
        /// </summary>
        RTD = 1,
        Semiconductor = 2,
        TC = 3,
        Thermistor = 4,
    }

    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    internal enum Signal
    {
        AdcConvert = 1,
        StartTrig = 4,
    }

    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    internal enum Status : short
    {
        /// <summary>
        /// The underlying type is short, matching the I2 marshaling of the status argument in
        /// GetStatus.
        /// </summary>
        Error = -1,
        Idle = 0,
        Running = 1,
    }

    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    internal enum SupportMask
    {
        None = 0,
        TrigSupport = 1,
        AiSupport = 2,
        TiSupport = 4,
        DiSupport = 8,
        CiSupport = 16,
        AoSupport = 32,
        DoSupport = 64,
        CoSupport = 128,
        MultiFunctionSupport = 256,
        /// <summary>
        /// 30 is AiSupport | TiSupport | DiSupport | CiSupport (2 + 4 + 8 + 16).
        /// </summary>
        AllInputSupport = 30,
        /// <summary>
        /// 96 is AoSupport | DoSupport (32 + 64). CoSupport is not included.
        /// </summary>
        AllOutputSupport = 96,
    }

    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    internal enum TCType
    {
        /// <summary>
        /// Thermocouple type, as GetConfig reports it for BoardInfo.TCTYPE.
        /// </summary>
        J = 1,
        K = 2,
        T = 3,
        E = 4,
        R = 5,
        S = 6,
        B = 7,
        NNM = 8,
    }

    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    internal enum TriggerType
    {
        /// <summary>
        /// Trigger types passed to SetTrigger as plain integers.
        /// </summary>
        TrigAbove = 0,
        TrigBelow = 1,
        TrigNegHysteresis = 2,
        TrigPosHysteresis = 3,
        TrigAboveHysteresis = 4,
        TrigBelowHysteresis = 5,
        TrigInsideHysteresis = 6,
        TrigOutsideHysteresis = 7,
        TrigGtHi = 8,
        TrigGtLo = 9,
        TrigHi = 10,
        TrigLo = 11,
        TrigPosEdge = 12,
        TrigNegEdge = 13,
    }
}
}
