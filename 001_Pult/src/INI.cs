/*
 * Declares an empty internal class INI with only a parameterless constructor.
 */
#region Using Directives


#endregion

namespace Pult
{
    internal class INI
    {
        public INI()
        {
            
        }
    }
}
