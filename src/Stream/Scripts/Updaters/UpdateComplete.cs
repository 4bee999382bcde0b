public enum UpdateStatus
{
    Success,
    Fail
}

public delegate void UpdateComplete(UpdateStatus status);
