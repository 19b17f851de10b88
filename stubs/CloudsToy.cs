// Stand-in for the CloudsToy clouds asset: only the three colours that the phases blend.
using UnityEngine;

public class CloudsToy : MonoBehaviour
{
    public Color CloudColor;
    public Color MainColor;
    public Color SecondColor;
}
