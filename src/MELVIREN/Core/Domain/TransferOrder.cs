namespace MELVIREN.Core.Domain
{
    /// <summary>
    /// Bounds in the order of Kicker.TransferOption: the options strictly between them mark a kicker
    /// for a transfer (TransferChecks.IsMarkedForTransfer). Below: the kicker is kept without a
    /// contract renewal; from here on: kept, with a step that needs no transfer window.
    /// </summary>
    public static class TransferOrder
    {
        public const Kicker.TransferOption KeepWithOutRenewal = Kicker.TransferOption.None;
        public const Kicker.TransferOption KeepNoTransferWindow = Kicker.TransferOption.ExtendContract;
    }
}
