using UnityEngine;

/// <summary>
/// デバッグ起動時処理。
/// </summary>
public class sys_powerup_debug : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {

    }
}
