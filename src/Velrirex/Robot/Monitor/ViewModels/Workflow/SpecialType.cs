/*
 * Five special value kinds, DateTime through Boolean, numbered zero to four.
 */
namespace Velrirex.Robot.Monitor.ViewModels.Workflow;

public enum SpecialType
{
    DateTime,
    File,
    Folder,
    Password,
    Boolean
}
