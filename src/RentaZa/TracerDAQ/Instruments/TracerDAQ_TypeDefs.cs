/*
 * Declares two error-callback signatures and a set of error codes treated as special cases, each
 * fixed to an explicit numeric value.
 */
namespace RentaZa.TracerDAQ.Instruments
{
   internal delegate void TryCatchErrorDelegate(string errorMessage, ErrorAction action);
   internal delegate void ULErrorDelegate(DaqModuleStatus daModuleStatus, ErrorAction errorAction);

   internal enum ULSpecialCaseErrorCodes
   {
      NoErrors = 0,
      DataOverrun = 29,
      TempOutOfRange = 73,
      NoDmaMemory = 133,
      OpenThermocouple = 145,
      NoRemoteAck = 186,
      InputTimeout = 187,
      CommonModeVoltage = 1035,
   };
}
