// Placeholder for the project's Sha1Utils: the predefined signing fingerprint is hidden and is not
// decoded here, so decode hands back its argument undecoded and the legality check always refuses.
public static class Sha1Utils {
    public static string decode(string value) {
        return value;
    }
}
