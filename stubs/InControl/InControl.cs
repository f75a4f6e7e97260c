// Stand-in for the InControl input plug-in: the types that src/InControl names.
namespace InControl
{
    public class InputDevice { }

    public class BindingSource { }

    public class BindingListenOptions { }
}
