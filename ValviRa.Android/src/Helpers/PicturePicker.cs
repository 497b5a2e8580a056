/*
 * Lets shared code pick a gallery image and turn it into a small square avatar. GetImageUriAsync
 * opens the system chooser and returns the task of a completion source it stores on MainActivity,
 * where the pick result can complete it. GetAvatarImageBytesAsync awaits that URI and reads the
 * image once to find its EXIF rotation. It then reads the image again to decode a bitmap,
 * center-crops it, scales it to 190×190, rotates it and encodes it as JPEG.
 */
using System.Threading.Tasks;
using ValviRa.Interfaces;
using Android.Content;
using Android.Net;
using System.IO;
using Android.Graphics;

[assembly: Xamarin.Forms.Dependency(typeof(ValviRa.Android.Helpers.PicturePicker))]
namespace ValviRa.Android.Helpers
{
    public class PicturePicker : IPicturePicker
    {
        public Task<Uri> GetImageUriAsync()
        {
            // Define the Intent for getting images
            Intent intent = new Intent();
            intent.SetType("image/*");
            intent.SetAction(Intent.ActionGetContent);

            //Start the picture-picker activity (resumes in MainActivity.cs) with continuation to follow...
            var activity = MainActivity.Instance;
            // The completion source is stored after the chooser starts, and each call replaces the
            // one held on MainActivity.
            activity.StartActivityForResult(
                Intent.CreateChooser(intent, "Select Picture"),
                MainActivity.PickImageId);

            // Save the TaskCompletionSource object as a MainActivity property so it is accessible from MainActivity.cs
            activity.PickImageTaskCompletionSource = new TaskCompletionSource<Uri>();

            // Return Task object to be used by consumer
            return activity.PickImageTaskCompletionSource.Task;
        }

        public async Task<byte[]> GetAvatarImageBytesAsync()
        {
            Uri uri = await GetImageUriAsync();
            // Without an image URI there is no avatar, so callers get null.
            if (uri == null)
            {
                return null;
            }

            // The stream is read fully into memory only to find the EXIF orientation in degrees:
            // 0, 90, 180 or 270.
            Stream inputStream = MainActivity.Instance.ContentResolver.OpenInputStream(uri);
            int orientation = default(int);
            using (var memoryStream = new MemoryStream())
            {
                inputStream.CopyTo(memoryStream);
                var arr = memoryStream.ToArray();
                orientation = ImageOrientation.GetOrientation(arr);
            }

            // A fresh stream is opened because the first one has already been read to its end.
            inputStream = MainActivity.Instance.ContentResolver.OpenInputStream(uri);

            if (inputStream != null)
            {
                Bitmap originalImage = BitmapFactory.DecodeStream(inputStream);

                Bitmap croppedImage = null;
                // Center-crops to a square whose side is the shorter dimension. Example: 4000×3000
                // gives x = 2000 − 1500 = 500, y = 0 and side 3000.
                if (originalImage.Width >= originalImage.Height)
                {
                    croppedImage = Bitmap.CreateBitmap(originalImage, originalImage.Width / 2 - originalImage.Height / 2, 0, originalImage.Height, originalImage.Height);
                }
                else
                {
                    croppedImage = Bitmap.CreateBitmap(originalImage, 0, originalImage.Height / 2 - originalImage.Width / 2, originalImage.Width, originalImage.Width);
                }


                // Scaling happens after the crop, so the square keeps its proportions. Filtering
                // is off.
                var resizedImage = Bitmap.CreateScaledBitmap(croppedImage, 190, 190, false);
                // The rotation is applied to the square 190×190 result, so the size stays the
                // same.
                if (orientation != 0)
                {
                    Matrix matrix = new Matrix();
                    matrix.PreRotate(orientation);
                    resizedImage = Bitmap.CreateBitmap(resizedImage, 0, 0, 190, 190, matrix, true);
                }

                byte[] bitmapData;
                using (var stream = new MemoryStream())
                {
                    // JPEG at quality 90. The pixels are already upright, so the bytes need no
                    // orientation tag.
                    resizedImage.Compress(Bitmap.CompressFormat.Jpeg, 90, stream);
                    bitmapData = stream.ToArray();
                }
                return bitmapData;
            }

            return null;
        }
    }
}
