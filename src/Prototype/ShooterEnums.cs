/*
 * Names the shooter enemy's states and the triggers raised to move between them; for example,
 * Attack leads from Move to Shoot.
 */
namespace Prototype
{
    public enum ShooterState
    {
        Airborne,
        Dizzy,
        GetUp,
        Land,
        Move,
        PostLand,
        Shoot,
        TakeOff
    }


    public enum ShooterTrigger
    {
        Attack,
        Wander,
        LostPlayer,
        FoundPlayer
    }
}
