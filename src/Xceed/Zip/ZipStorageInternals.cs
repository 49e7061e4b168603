/*
 * Pools UTF-8 binary writers backed by fixed 64 KB memory buffers, pools item header transient
 * data, and wraps a zip item handler in a storage token.
 */
using System.IO;
using System.Text;
using System.Windows.Forms;

using System.Resources;

using Xceed.Compression;
using Xceed.Compression.Formats;
using Xceed.Utils.Collections;

using Xceed.Utils.Exceptions;
using Xceed.Utils;
using Xceed.Utils.Storage;

namespace Xceed.Zip
{
    internal class ZipHeaderBinaryWriterCache : ObjectCache<BinaryWriter>
    {
        protected override BinaryWriter CreateObject()
        {
            byte[] buffer = new byte[ 65536 ];

            // The stream is writable and exposes its buffer, but cannot grow past 65536 bytes, so
            // a longer header write throws.
            MemoryStream stream = new MemoryStream( buffer, 0, buffer.Length, true, true );
            return new BinaryWriter( stream, System.Text.Encoding.UTF8 );
        }

        protected override void ResetObject( BinaryWriter writer )
        {
            // Only the position is rewound and Length stays 65536, so the written size is the
            // position, not the stream length.
            writer.BaseStream.Position = 0;
            // No need to cleanup the content, it's rewritten anyway
        }
    }

    internal class TransientDataCache : ObjectCache<ItemHeader.TransientData>
    {
        protected override ItemHeader.TransientData CreateObject()
        {
            return new ItemHeader.TransientData();
        }
    }

    internal sealed class ZipItemHandlerToken : StorageItemHandlerToken<ZipItemHandler>
    {
        public ZipItemHandlerToken( ZipItemHandler itemHandler )
            : base( itemHandler )
        {
        }
    }
}
