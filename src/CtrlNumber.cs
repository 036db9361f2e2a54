/*
 * Holds the digit sprites that the score, time and result displays index by digit value.
 */
using UnityEngine;

public class CtrlNumber : MonoBehaviour
{
    public Sprite[] NUMBER;
}
