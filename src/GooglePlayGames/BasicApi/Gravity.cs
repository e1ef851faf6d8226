/*
 * Lists gravity flags whose explicit integer values are kept when cast to int.
 */
namespace GooglePlayGames.BasicApi
{
	public enum Gravity
	{
		TOP = 48,
		BOTTOM = 80,
		LEFT = 3,
		RIGHT = 5,
		CENTER_HORIZONTAL = 1
	}
}
