/*
 * Copies a file in 1 MB blocks and calls OnProgressChanged after each block is written, passing
 * the percentage done and a cancel flag the handler may set. OnComplete is then raised, whether
 * the copy finished or was cancelled. The constructor gives both events empty handlers, so they
 * can be raised without a null check.
 */
using System.IO;

namespace Utils.FileSystem
{
    public class CustomFileCopier
    {
        public CustomFileCopier(string Source, string Dest)
        {
            this.SourceFilePath = Source;
            this.DestFilePath = Dest;
            this.OnProgressChanged += delegate (double percentage, ref bool cancel) { };
            this.OnComplete += delegate { };
        }
        public string SourceFilePath { get; set; }
        public string DestFilePath { get; set; }
        public event ProgressChangeDelegate OnProgressChanged;
        public event Completedelegate OnComplete;
        public void Copy()
        {
            byte[] buffer = new byte[1024 * 1024]; // 1MB buffer
            bool cancelFlag = false;
            using (FileStream source = new FileStream(SourceFilePath, FileMode.Open, FileAccess.Read))
            {
                long fileLength = source.Length;
                // CreateNew makes the copy fail when the destination already exists, rather than
                // overwriting it.
                using (FileStream dest = new FileStream(DestFilePath, FileMode.CreateNew, FileAccess.Write))
                {
                    long totalBytes = 0;
                    int currentBlockSize = 0;

                    while ((currentBlockSize = source.Read(buffer, 0, buffer.Length)) > 0)
                    {
                        totalBytes += currentBlockSize;
                        // For a 3 MB file, the first block gives 1 MB * 100 / 3 MB = 33.33. An
                        // empty file never enters the loop, so fileLength is never zero here.
                        double persentage = totalBytes * 100.0 / fileLength;

                        dest.Write(buffer, 0, currentBlockSize);

                        // Reset before each call, so only a handler that sets it during this block
                        // stops the copy. The block just written stays in the partial destination.
                        cancelFlag = false;
                        OnProgressChanged(persentage, ref cancelFlag);

                        if (cancelFlag == true)
                        {
                            break;
                        }
                    }
                }
            }

            OnComplete();
        }
    }
}
