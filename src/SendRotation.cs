/// <summary>
/// Command to start rotate an object
/// </summary>
public delegate void SendRotation(float rotation, float rotationSpeed);
