/// <summary>
/// None first, then the order of the table in Countries. PlayerPrefs keeps the chosen countries as
/// these numbers.
/// </summary>
public enum Country {
	None,
	Algeria,
	Argentina,
	Australia,
	Belgium,
	Brazil,
	Cameroon,
	Chile,
	Colombia,
	CostaRica,
	Crotia,
	Ecuador,
	England,
	France,
	Germany,
	Ghana,
	Greece,
	Honduras,
	Iran,
	Italy,
	IvoryCoast,
	Japan,
	Korea,
	Mexico,
	Netherlands,
	Nigeria,
	Portugal,
	Russia,
	Spain,
	Switzerland,
	Ukraine,
	Uruguay,
	USA
}
