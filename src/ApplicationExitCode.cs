namespace IxdeLio
{
    /// <summary>
    /// The result of a command-line run. App passes it to Shutdown, so it becomes the process
    /// exit code: Success must stay 0.
    /// </summary>
    public enum ApplicationExitCode
    {
        Success = 0,
        InvalidArgument,
        InvalidFile,
        Other,
        TransferFailure,
        KeyNotTransferedFailure,
        QuamerelPackagingFailure
    }
}
