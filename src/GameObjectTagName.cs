/*
 * The tags the game looks objects up by (each tag is the member's name).
 */
public enum GameObjectTagName
{
    car,
    road,
    gold,
    MotorAI,
    Daodan,
    Guang,
    Fire1,
    Fire2,
    CameraControl
}
