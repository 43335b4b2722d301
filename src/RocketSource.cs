/// <summary> Which side fired a rocket. </summary>
public enum RocketSource {
	Player,
	Enemy
}
