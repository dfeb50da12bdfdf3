/// <summary>
/// Track piece typed as Scene, recorded under that type on Start.
/// </summary>
public class SceneObject : InfiniteObject {
	public override ObjectType getObjectType() { return ObjectType.Scene; }
}
