/*
 * Declares an interface with no members.
 */
using System;
using System.Linq;

namespace GalmeVia
{
    public interface ISSI
    {
    }
}
