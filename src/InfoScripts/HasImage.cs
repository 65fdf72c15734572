using UnityEngine;

/// <summary>
/// Set when a sett is dropped under this collider; cleared on a finished set or in Reload.
/// </summary>
public class HasImage : MonoBehaviour
{
    //script pentru a verifica daca pe colliderul sub cerc este o poza sau nu si apoi pentru a face verificarile pentru CheckCombination
    public bool HasAnImage;
}
