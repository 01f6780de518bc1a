/*
 * Empty marker component: start clicks over UI carrying it are ignored.
 */
using UnityEngine;

public class MouseCheck : MonoBehaviour
{
}
