/// <summary>
/// Materials a vehicle moves; each name is also the tag of the objects made of it.
/// </summary>
public enum ConstructionMaterialType {
	BOX,
	CEMENT,
	DIRT,
	ASPHALT
}
