namespace Velrirex.Robot.Ui.Controls;

/// <summary>
/// The product's button: a plain button that takes the theme's button look, so the pages can
/// style it by class (cancel-button).
/// </summary>
public class Button : Avalonia.Controls.Button
{
    protected override Type StyleKeyOverride => typeof(Avalonia.Controls.Button);
}
