/// <summary>
/// Immutable four-part version value: the constructor sets major, minor, revision and build numbers
/// in that order, and each stays readable through its public readonly field.
/// </summary>
public readonly struct AppVersion {
    public readonly int MajorVersion;
    public readonly int MinorVersion;
    public readonly int RevisionNumber;
    public readonly int BuildNumber;

    public AppVersion(int majorVersion, 
                        int minorVersion, 
                        int revisionNumber, 
                        int buildNumber) {
        MajorVersion = majorVersion;
        MinorVersion = minorVersion;
        RevisionNumber = revisionNumber;
        BuildNumber = buildNumber;
    }
}
