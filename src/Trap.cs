using UnityEngine;
using UnityEngine.UI;

public class Trap : Enemy
{
    /// <summary>
    /// Шарниры которым требуется поворот
    /// </summary>
    public HingeJoint2D left;
    public HingeJoint2D right;
    public bool Visible = true;

    private void Start()
    {
        GetComponent<SpriteRenderer>().color = Visible ? Color.white : Color.clear;
    }

    /// <summary>
    /// Если игрок задевает - активируем
    /// </summary>
    /// <param name="collision"></param>
    public override void OnTriggerEnter2D(Collider2D collision)
    {
        var player = collision.gameObject.GetComponent<PlayerHelper>();
        if (player && player.isPlayer)
        {
            // Both hinges start their motors; nothing here turns them off again.
            left.useMotor = true;
            right.useMotor = true;
        }
    }
}
