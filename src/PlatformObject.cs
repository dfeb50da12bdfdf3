/// <summary>
/// Track piece typed as Platform, so InfiniteObject's Start records its spawn under that type.
/// </summary>
public class PlatformObject : InfiniteObject {
	public override ObjectType getObjectType() { return ObjectType.Platform; }
}
