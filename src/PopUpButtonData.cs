/// <summary>
/// A popup button's settings; StyleType picks its colour in PopUpButtonStyleGuide.
/// </summary>
public class PopUpButtonData
{
	public enum StyleType
	{
		OK,
		CANCEL
	}
}
