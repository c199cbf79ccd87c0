/// <summary>Where EventUtil looks for a component: on the object, its parents or its children.</summary>
public enum Level
{
    eInSelf,
    eInParent,
    eInChild
}
