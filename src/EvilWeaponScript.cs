using Kakera;
using UnityEngine;

/// <summary>
/// Rotates between Start_Position and Finish_Position in degrees about Z, once started by
/// Start_Evil_Weapoon.
/// </summary>
public class EvilWeaponScript : Enemy
{
    public int MaxSawPoint = 2; // Максимальное количество ораниченных в вращении точек 
    Transform EvilWeapon;
    public float Start_Position; //Угол начального позиции
    public float Finish_Position; // Угол конечной точки
    public float Speed; // Скорость вращения
    public bool _start_Evil_Weapoon; //Бошел ли в движения Evil оружие
    public bool Ping_Pong; //Двигаться ли Evil weapoon в обратном направлении?
    public bool Infinity; // Вечно ли двигаться Evil weapoon?
    Vector3 _rotate_weapon; // Угол вращения 

    void Start()
    {
        EvilWeapon = transform;
        // The rotation is kept in _rotate_weapon rather than read back, so angles beyond 360 are
        // not wrapped.
        _rotate_weapon = new Vector3(0, 0, Start_Position); // Назначение в ростации угли вокрайнего значения
        EvilWeapon.transform.eulerAngles = _rotate_weapon; // Производство вращения
    }

    public override void ReciveDamage(PlayerHelper player)
    {
        base.ReciveDamage(player);
        player.DestroyTime(0.5f);
    }

    public void Start_Evil_Weapoon()
    {
        _start_Evil_Weapoon = true;
    }
    public void End_Evil_Weapoon()
    {
        Infinity = false;
    }

    void Update()
    {
        if (Ping_Pong)
        {
            // Swaps the endpoints before rotating, so the next frame turns back toward the old
            // start.
            Evil_Rotate_Ping_Pong();
        }
        Evil_Rotate();
    }

    void Evil_Rotate()
    {
        // Equal endpoints never move. Example: 0 to 90 at Speed 45 takes 2 seconds.
        if (Start_Position < Finish_Position && _start_Evil_Weapoon)
        {
            if (_rotate_weapon.z < Finish_Position)
            {
                _rotate_weapon.z += Time.deltaTime * Speed; // Складывания вращения с вращением к часовой стрелки с данной скоростью
                EvilWeapon.transform.eulerAngles = _rotate_weapon;
            }

            if (_rotate_weapon.z >= Finish_Position)
            {
                // Clamps the overshoot to exactly Finish_Position so the ping-pong equality test
                // can match.
                _rotate_weapon = new Vector3(0, 0, Finish_Position);
                EvilWeapon.transform.eulerAngles = _rotate_weapon;
            }
        }
        if (Start_Position > Finish_Position && _start_Evil_Weapoon)
        {
            if (_rotate_weapon.z > Finish_Position)
            {
                _rotate_weapon.z -= Time.deltaTime * Speed; // Вычитания вращения с вращением против часовой стрелки с данной скоростью
                EvilWeapon.transform.eulerAngles = _rotate_weapon;
            }

            if (_rotate_weapon.z <= Finish_Position)
            {
                _rotate_weapon = new Vector3(0, 0, Finish_Position);
                EvilWeapon.transform.eulerAngles = _rotate_weapon;
            }
        }
    }

    void Evil_Rotate_Ping_Pong()
    {
        // Exact float comparison works only because of the clamp in Evil_Rotate.
        if (_rotate_weapon.z == Finish_Position)
        {
            float Temp = Start_Position;
            Start_Position = Finish_Position;
            Finish_Position = Temp;
            // Without Infinity the weapon makes a single return trip and then stops at the far
            // end.
            if (!Infinity)
            {
                Ping_Pong = false;
            }
        }
    }
}
