namespace Bralerix
{
    public class Pointer
    {
    }
}
