// Stand-in for RayFire, a demolition package: only its namespace, which DoorOpenControllerAnimation imports.
namespace RayFire
{
    class RayfireNamespace
    {
    }
}
