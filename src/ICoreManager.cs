/// <summary>
/// A core manager that InstancesContainer creates; Init prepares it and reports success.
/// </summary>
public interface ICoreManager {
	bool Init();
}
