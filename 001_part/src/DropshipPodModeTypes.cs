/// <summary>
/// What a dropship's cargo pods are doing; DropshipElementController.CurrentPodMode.
/// </summary>
public enum DropshipPodModeTypes
{
	ReadyForFlight,
	InTransferState,
	InDepolymentState
}
