/*
 * Answers whether the player may move toward a side by reading the IS_FREE flag of one of four
 * PlayerSensor children, which are looked up by name once in Start.
 */
using UnityEngine;

/// <summary>
/// Manages all players side sensors. This script attaches on Player parent game object
/// </summary>

public class PlayerSensorManager : MonoBehaviour
{
    private PlayerSensor Left_Sensor_S;
    private PlayerSensor Right_Sensor_S;
    private PlayerSensor Front_Sensor_S;
    private PlayerSensor Back_Sensor_S;

    private void Start()
    {
        // Children named SensorLeft, SensorRight, SensorFront and SensorBack must each exist and
        // carry a PlayerSensor, or Start throws.
        Left_Sensor_S = gameObject.transform.FindChild("SensorLeft").gameObject.GetComponent<PlayerSensor>();
        Right_Sensor_S = gameObject.transform.FindChild("SensorRight").gameObject.GetComponent<PlayerSensor>();
        Front_Sensor_S = gameObject.transform.FindChild("SensorFront").gameObject.GetComponent<PlayerSensor>();
        Back_Sensor_S = gameObject.transform.FindChild("SensorBack").gameObject.GetComponent<PlayerSensor>();
    }

    public bool isThisSideFree(TOUCH_DIR _side)
    {
        // Up reads the front sensor and DOWN reads the back; any other direction falls to default
        // and reports the side as not free.
        bool realStatus = false;
     
        switch (_side)
        {
            case TOUCH_DIR.Up:
                realStatus = Front_Sensor_S.IS_FREE;
                break;
            case TOUCH_DIR.DOWN:
                realStatus = Back_Sensor_S.IS_FREE;
                break;
            case TOUCH_DIR.LEFT:
                realStatus = Left_Sensor_S.IS_FREE;
                break;
            case TOUCH_DIR.RIGHT:
                realStatus = Right_Sensor_S.IS_FREE;
                break;

            default:
                break;
        }
        return realStatus;
    }

}
