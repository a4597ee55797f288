/*
 * Enumerates the operations an instrument can be asked to perform, from acquisition control to
 * configuration recall, playback and data export, numbered from zero.
 */
namespace RentaZa.TracerDAQ.Instruments
{
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers=true)]
    public enum Action
    {
        Stop,
        Start,
        Pause,
        AutoSet,
        Reset,
        SaveConfig,
        RecallConfig,
        RecallFactoryConfig,
        Snapshot,
        Print,
        PlaybackStart,
        PlaybackPause,
        PlaybackStop,
        SaveData,
        ExportData,
        PauseAndRestart,
    }
}
