/// <summary>
/// What a dropship's engines are doing; DropshipElementController.CurrentMode.
/// </summary>
public enum DropshipModeTypes
{
	NormalMode,
	LandingMode,
	FlightMode
}
