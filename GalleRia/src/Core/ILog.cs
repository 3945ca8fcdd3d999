/*
 * Logging contract with three levels, each taking one message string.
 */
namespace GalleRia.Core
{
    public interface ILog
    {
        void Error(string msg);
        void Warn(string msg);
        void Info(string msg);
    }
}
