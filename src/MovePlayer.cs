/*
 * Drives a 2D character from keyboard keys or flags on a GameHelper. Each frame it refreshes the
 * ground check, picks a direction, handles jump and key release, then applies horizontal speed in
 * Run. Awake must find the Animator, Rigidbody2D, PlayerHelper sprite and scene helpers before
 * Update reads them. The component removes itself once PlayerHelper.isPlayer is false.
 */
using UnityEngine;

public class MovePlayer : MonoBehaviour
{
    [HideInInspector]
    public int moveDirection;

    private Rigidbody2D _rigidbody;

    private SpriteRenderer sprite;

    public float JumpForce = 1;
    public float MoveSpeed = 1;
    private GameHelper gameHelper;

    private PlayerHelper Player;

    //Ground
    public float checkRadius = 0.55f;
    public float checkPos = 0.475f;
    private bool isGrounded;

    private GameAssist gameAssist;

    //Анимация
    public Animator Anim;
    private void Awake()
    {
        if (!Anim)
        {
            Anim = GetComponent<Animator>();
        }
        gameAssist = FindObjectOfType<GameAssist>();
        _rigidbody = GetComponent<Rigidbody2D>();
        gameHelper = FindObjectOfType<GameHelper>();
        Player = GetComponent<PlayerHelper>();
        sprite = Player.sprite;
    }

    void Update()
    {
        // Destroy is deferred to the end of the frame, so the rest of this Update still runs once
        // more.
        if (!Player.isPlayer)
        {
            Destroy(this);
        }

        CheckGround();

        Anim.SetBool("Grounded", isGrounded);


        // Left is checked first, so holding both directions moves left.
        if (Input.GetKey(KeyCode.LeftArrow) || gameHelper.Left)
        {
            moveDirection = -1;
            sprite.flipX = true;
        }
        else
        {
            if (Input.GetKey(KeyCode.RightArrow) || gameHelper.Right)
            {
                moveDirection = 1;
                sprite.flipX = false;
            }
            else
            {
                moveDirection = 0;
            }
        }

        if (Input.GetButtonDown("Jump") || gameHelper.Jump)
        {
            // The flag is cleared so one set gives one jump attempt, even when Jump returns early
            // in the air.
            gameHelper.Jump = false;
            Jump();
        }

        if (Input.GetKeyDown(KeyCode.Z))
        {
            gameHelper.Bottle();
        }

        // If the other direction is still held, Run overrides this zeroed x speed in the same
        // frame.
        if (Input.GetKeyUp(KeyCode.LeftArrow) || Input.GetKeyUp(KeyCode.RightArrow) || gameHelper.UpButtonMove)
        {
            gameHelper.UpButtonMove = false;
            // При отпуске кнопки двигаемся к нулю
            _rigidbody.velocity = new Vector2(0, _rigidbody.velocity.y);
        }

        Run();
    }


    void Run()
    {
        // With no direction the x speed is kept, so sliding stops only through the release branch.
        if (moveDirection != 0)
        {
            _rigidbody.velocity = new Vector2(moveDirection * MoveSpeed, _rigidbody.velocity.y);
            Anim.SetBool("Run", true);
        }
        else
        {
            Anim.SetBool("Run", false);
        }
    }

    //Прыжок
    public void Jump()
    {
        // Если не на земле, то не подпрыгиваем
        if (!isGrounded) { return; }
        // Clearing vertical speed first gives every jump the same height whether the body was
        // falling or rising.
        _rigidbody.velocity = new Vector2(_rigidbody.velocity.x, 0);
        _rigidbody.AddForce(transform.up * JumpForce, ForceMode2D.Impulse);
    }

    void CheckGround()
    {
        Vector2 checkPosi = new Vector2(transform.position.x, transform.position.y - checkPos);
        Collider2D[] Colliders = Physics2D.OverlapCircleAll(checkPosi, checkRadius);
        int Count = Colliders.Length;
        for (int i = 0; i < Colliders.Length; i++)
        {
            if (Colliders[i].isTrigger)
            {
                Count--;
            }
        }

        // Triggers are excluded and more than one solid overlap is needed. With checkPos 0.475 and
        // radius 0.55 at y 2, the circle spans y 0.975 to 2.075, and a single solid hit there
        // leaves isGrounded false.
        isGrounded = Count > 1;
    }
}
