/*
 * Declares an empty class d with no members.
 */
using UnityEngine;

class d {
}
