/*
 * Declares an empty class named Enum in the VVM namespace.
 */
using System;

namespace VVM
{
    class Enum
    {
    }
}
