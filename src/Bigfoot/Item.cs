namespace Bigfoot {
	/// <summary>
	/// A store item; Quantity is the number of coins it gives.
	/// </summary>
	public class Item {
		public int Quantity;
	}
}
