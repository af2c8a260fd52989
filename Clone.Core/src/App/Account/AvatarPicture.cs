namespace Clone.Core.App.Account
{
    // Checks a downloaded portrait before it is shown, with the limits of a picture a portrait is
    // made from (AvatarSource).
    public static class AvatarPicture
    {
        // Ok for PNG or JPEG bytes within the size and pixel limits.
        public static AvatarPictureVerdict Check(byte[] bytes)
        {
            SourceVerdict verdict = AvatarSource.CheckBytes(bytes == null ? 0 : bytes.Length);
            if (verdict == SourceVerdict.Ok)
            {
                verdict = AvatarSource.CheckPixels(bytes);
            }

            // The two enums order their members differently, so they are mapped by name.
            switch (verdict)
            {
                case SourceVerdict.Ok:
                    return AvatarPictureVerdict.Ok;
                case SourceVerdict.TooLarge:
                    return AvatarPictureVerdict.TooLarge;
                case SourceVerdict.TooManyPixels:
                    return AvatarPictureVerdict.TooManyPixels;
                default:
                    return AvatarPictureVerdict.NotAPicture;
            }
        }
    }
}
