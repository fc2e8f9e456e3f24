namespace MSMTray {
    /// <summary>
    /// Values follow declaration order, from Message 0 to Start_Entry 4.
    /// </summary>
    public enum LogEntryLevel 
    {
        Message, // info; no critical message
        Importand_Message, //info; importand note
        Non_Critical_Error, // non-critical Error
        Critical_Error, // critical Error
        Start_Entry // start entry
    }

    /// <summary>
    /// Names the component an entry came from.
    /// </summary>
    public enum LogEntryType
    {
        Log_Handler, //Log Handler
        Application, // MouseSpeedManager_tray
        Setting_File, // Setting File 
        RAW_Input, // RAW Input
        Speed_Set // Speed Set
    }
}
