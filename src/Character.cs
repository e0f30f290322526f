using UnityEngine;

/// <summary>
/// The falling player. It wears the chosen ninja, falls while a round is played, and bounces off the
/// blocks it lands on, handing each landing to the ninja.
/// </summary>
public class Character : MonoBehaviourSingleton<Character>
{
    /// <summary>
    /// The ninja worn: its ninjaID in NinjaList and NinjaNo in Table_NinjaList.
    /// </summary>
    public int ninjaID = 1;
    [SerializeField]
    private float gravity = 20f;
    [SerializeField]
    private float jumpSpeed = 6f;

    private Ninja ninja;
    private float speed;

    void Start()
    {
        GameObject obj = Instantiate(NinjaList.instance.GetNinja(ninjaID));
        obj.transform.parent = transform;
        obj.transform.localPosition = Vector3.zero;
        ninja = obj.GetComponent<Ninja>();
        ninja.SetCharacter(this);
    }

    /// <summary>
    /// Between rounds the character stands still.
    /// </summary>
    void Update()
    {
        if (GameManager.instance.IsPlaying == false)
        {
            speed = 0f;
            return;
        }

        speed -= gravity * Time.deltaTime;
        Vector3 pos = transform.position;
        pos.y += speed * Time.deltaTime;
        transform.position = pos;
    }

    public void OnJump()
    {
        speed = jumpSpeed;
    }

    /// <summary>
    /// Called at the end of the jump clip: a bounce still rising stops there and the fall begins.
    /// </summary>
    public void OnJumpEnd()
    {
        if (speed > 0f)
            speed = 0f;
    }

    /// <summary>
    /// A block hit is handed to the ninja with its ring, the block's parent.
    /// </summary>
    void OnCollisionEnter(Collision collision)
    {
        GameObject block = collision.gameObject;
        ninja.SuccessLanding(block.transform.parent.gameObject, block);
        if (GameManager.instance.IsPlaying)
            OnJump();
    }

    public void CheckComboEffect(int combo)
    {
        if (combo == GameManager.instance.GetComboDestroyCount)
            ninja.SetComboEffect();
    }
}
