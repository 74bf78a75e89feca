/*
 * Platform hook for locking screen orientation or returning it to sensor control.
 */
namespace Ellevex.Core.Services
{
    public interface IOrientationHandler
    {
        void ForceLandscape();
        void ForcePortrait();
        void ForceSensor();  
    }
}
