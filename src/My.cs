namespace mimerex.My
{
    // The part of Visual Basic's My namespace that the forms call.
    internal static class MyProject
    {
        internal static readonly Microsoft.VisualBasic.Devices.Computer Computer = new Microsoft.VisualBasic.Devices.Computer();
    }
}
