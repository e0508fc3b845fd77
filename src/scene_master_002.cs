using UnityEngine;

public class scene_master_002: MonoBehaviour
{
    public GameObject hopper;
    public GameObject black_mask;
    public static SpriteRenderer sprite_hopper;

    // Start is called before the first frame update
    void Start()
    {
        sprite_hopper = hopper.GetComponent<SpriteRenderer>();
        sprite_hopper.enabled = false;
        // The table is set up here with event 0 first, because the event functions need
        // sprite_hopper, which is set just above.
        event_executer.Set_event_table(0,0);
    }

    // Update is called once per frame
    void Update()
    {
        event_executer.Exec_event_table();
        
        // The flag is a one-shot request from the ending event; the mask stays on once it is
        // active.
        if(eventfunc_Table000.flg_black_mask)
        {
            black_mask.SetActive(true);
            eventfunc_Table000.flg_black_mask = false;
        }
    }
}
