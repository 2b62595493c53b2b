/// <summary>
/// What a posted notification carries to its observers.
/// </summary>
public class Notification
{
    public string name;
    public object sender;
    public string message;

    public Notification(string name, object sender, string message)
    {
        this.name = name;
        this.sender = sender;
        this.message = message;
    }
}
