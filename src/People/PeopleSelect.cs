/*
 * Inherits the base's empty Enter and never calls Exit, so a chain reaching it stops.
 */
using UnityEngine;

namespace People
{
    public class PeopleSelect : PeopleBase
    {
    }
}
