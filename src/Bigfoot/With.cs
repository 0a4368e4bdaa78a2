namespace Bigfoot {
	/// <summary>
	/// Has no members; it declares the Bigfoot namespace that Scenes imports.
	/// </summary>
	public static class With {
	}
}
