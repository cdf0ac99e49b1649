//------------------------
//      the game's enums
//------------------------

public enum TOUCH_DIR { NONE, Up, DOWN, LEFT, RIGHT }

public enum Direction_Crossy { NONE, FRONT, BACK, LEFT, RIGHT }

/// <summary>
/// GameDataManager saves this enum as its int, so KINGDOM_CITY is 0 and the default; reordering
/// members changes what saved values mean.
/// </summary>
public enum LEVEL_TYPE { KINGDOM_CITY, MOTOR_CITY, GOBLIN_KINGDOM }

public enum Vehicle_type { NOTHING, REGULAR, EMERGENCY, PARTY, PRESIDENT, AIR_PLANE }

public enum TRAFFIC_DIR { FROM_LEFT_TO_RIGHT, FROM_RIGHT_TO_LEFT }

public enum PWR_TYPE { EMPTY, CAR_SLOW_DOWN, CAR_SPEED_UP, CAR_COIN, STREET_COIN, STEP_GOLD }

/// <summary>
/// The menu scene sets the Google store.
/// </summary>
public enum Store_Type { None, Google, Amazon, iOS }

public enum KINGDOM_TILE_TYPE { SIDEWALK, ROAD }

public enum GAME_RESOURCE { NOTHING, GOLD_COIN, DIAMOND, WOOD }
