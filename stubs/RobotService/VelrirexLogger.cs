// Stand-in for the product's shared logger (it can't be had here): writes each entry to standard
// error.
namespace SharedResources;

public class VelrirexLogger
{
    private readonly string _name;

    private VelrirexLogger(string name)
    {
        _name = name;
    }

    public static VelrirexLogger GetLogger<T>()
    {
        return new VelrirexLogger(typeof(T).Name);
    }

    public void Debug(string format, params object[] args)
    {
        Write("DEBUG", string.Format(format, args));
    }

    public void Error(Exception exception, string message)
    {
        Write("ERROR", message + ": " + exception);
    }

    private void Write(string level, string message)
    {
        Console.Error.WriteLine($"{DateTime.Now:yyyy-MM-dd HH:mm:ss} {level} {_name} {message}");
    }
}
