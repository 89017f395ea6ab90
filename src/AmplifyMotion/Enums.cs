/*
 * Two enums naming object kinds (none, solid, skinned, cloth, particle) and four quality levels.
 */
namespace AmplifyMotion
{
    public enum ObjectType
    {
        None,
        Solid,
        Skinned,
        Cloth,
        Particle
    }

    public enum Quality
    {
        Mobile,
        Standard,
        Standard_SM3,
        SoftEdge_SM3
    }
}
