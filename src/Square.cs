/*
 * Holds a square's number, which the screen prints in its cell.
 */
using UnityEngine;
public class Square : MonoBehaviour
{
    public int num;
}
