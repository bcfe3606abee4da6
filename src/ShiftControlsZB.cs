using UnityEngine;
/// <summary>
/// The car's gear controls
/// </summary>
public class ShiftControlsZB : MonoBehaviour
{
}
