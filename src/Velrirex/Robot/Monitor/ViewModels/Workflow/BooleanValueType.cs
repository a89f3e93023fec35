/*
 * A boolean given as an Expression, or fixed as True or False.
 */
namespace Velrirex.Robot.Monitor.ViewModels.Workflow;

public enum BooleanValueType
{
    Expression,
    True,
    False
}
