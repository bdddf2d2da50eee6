using System;
using System.IO;

namespace SolreVex.Report.Tools;

/// <summary>
/// Stream wrapper that forwards all operations to a source stream.
/// </summary>
public class WrappedStream : Stream
{
    #region Stream methods/properties/fields

    /// <summary>
    /// Null after disposal; every forwarding member treats null as the disposed state and throws
    /// ObjectDisposedException through ThrowIfDisposed.
    /// </summary>
    private Stream m_stream;

    /// <summary>Constructor</summary>
    /// <param name="stream">Base stream</param>
    public WrappedStream(Stream stream)
    {
        // A null source is rejected up front so that a null field can only ever mean the wrapper
        // has been disposed.
        if (stream == null)
        {
            throw new ArgumentNullException("stream");
        }
        m_stream = stream;
    }

    /// <summary>Gets a value indicating if the source stream supports reading</summary>
    public override bool CanRead
    {
        // The Can* properties return false instead of throwing once the wrapper is disposed, as
        // the Stream contract expects of disposed streams.
        get { return m_stream != null && m_stream.CanRead; }
    }

    /// <summary>Gets a value indicating if the source stream supports seeking</summary>
    public override bool CanSeek
    {
        get { return m_stream != null && m_stream.CanSeek; }
    }

    /// <summary>Gets a value indicating if the source stream supports writing</summary>
    public override bool CanWrite
    {
        get { return m_stream != null && m_stream.CanWrite; }
    }

    /// <summary>Gets the length of the source stream</summary>
    public override long Length
    {
        // Length and Position throw after disposal rather than returning a stale value.
        get 
        {
            ThrowIfDisposed();
            return m_stream.Length; 
        }
    }

    /// <summary>Gets or sets the position of the source stream</summary>
    public override long Position
    {
        get 
        {
            ThrowIfDisposed();
            return m_stream.Position; 
        }
        set 
        {
            ThrowIfDisposed();
            m_stream.Position = value; 
        }
    }

    /// <summary>Begins an asynchronous read of the source stream</summary>
    /// <param name="buffer">The buffer to read into</param>
    /// <param name="offset">The byte offset in buffer at which to begin writing data from the stream</param>
    /// <param name="count">The maximum number of bytes to be read from the stream</param>
    /// <param name="callback">The AsyncCallback delegate that is executed when the read operation completes</param>
    /// <param name="state">An object that contains state information for this request</param>
    /// <returns>An IAsyncResult that represents the asynchronous read, which could still be pending</returns>
    public override IAsyncResult BeginRead(byte[] buffer, int offset, int count, AsyncCallback callback, object state)
    {
        // Asynchronous calls are forwarded as-is, so the IAsyncResult belongs to the source stream
        // and must be ended through this same wrapper before it is disposed.
        ThrowIfDisposed();
        return m_stream.BeginRead(buffer, offset, count, callback, state);
    }

    /// <summary>Begins an asynchronous write to the source stream</summary>
    /// <param name="buffer">The buffer containing the bytes to write</param>
    /// <param name="offset">The zero-based byte offset in buffer from which to begin writing</param>
    /// <param name="count">The maximum number of bytes to write</param>
    /// <param name="callback">The AsyncCallback delegate that is executed when the write operation completes</param>
    /// <param name="state">An object that contains state information for this request</param>
    /// <returns>An IAsyncResult that represents the asynchronous write, which could still be pending</returns>
    public override IAsyncResult BeginWrite(byte[] buffer, int offset, int count, AsyncCallback callback, object state)
    {
        ThrowIfDisposed();
        return m_stream.BeginWrite(buffer, offset, count, callback, state);
    }

    /// <summary>Waits for the pending asynchronous read to complete</summary>
    /// <param name="asyncResult">The reference to the pending asynchronous request to finish</param>
    /// <returns>The number of bytes read from the stream, between zero (0) and the number of bytes you requested. Streams return zero (0) only at the end of the stream, otherwise, they should block until at least one byte is available</returns>
    public override int EndRead(IAsyncResult asyncResult)
    {
        // Ending a read after the wrapper was disposed throws here even if the source operation
        // finished.
        ThrowIfDisposed();
        return m_stream.EndRead(asyncResult);
    }

    /// <summary>Ends an asynchronous write to the source stream</summary>
    /// <param name="asyncResult">The reference to the pending asynchronous request to finish</param>
    public override void EndWrite(IAsyncResult asyncResult)
    {
        ThrowIfDisposed();
        m_stream.EndWrite(asyncResult);
    }

    /// <summary>Clears buffers for the source stream and causes any buffered data to be written to the underlying device</summary>
    public override void Flush()
    {
        ThrowIfDisposed();
        m_stream.Flush();
    }

    /// <summary>Reads a sequence of bytes from the source stream and advances the position within the stream by the number of bytes read</summary>
    /// <param name="buffer">The buffer to read data into</param>
    /// <param name="offset">The byte offset in buffer at which to begin writing data read from the stream</param>
    /// <param name="count">The maximum number of bytes to read</param>
    /// <returns>The total number of bytes read into the buffer</returns>
    public override int Read(byte[] buffer, int offset, int count)
    {
        ThrowIfDisposed();
        // Returns whatever the source returns; a short or zero count is passed through, not
        // retried.
        return m_stream.Read(buffer, offset, count);
    }

    /// <summary>Reads a byte from the source stream and advances the position within the stream by one byte, or returns -1 if at the end of the stream</summary>
    /// <returns>The unsigned byte cast to an int or -1 if at the end of the stream</returns>
    public override int ReadByte()
    {
        ThrowIfDisposed();
        return m_stream.ReadByte();
    }

    /// <summary>Sets the position within the source stream</summary>
    /// <param name="offset">The new position represented as a byte offset relative to the origin parameter</param>
    /// <param name="origin">A value of type SeekOrigin indicating the reference point used to obtain the new position</param>
    /// <returns>The new position within the stream, calculated by combining the initial reference point and the offset</returns>
    public override long Seek(long offset, SeekOrigin origin)
    {
        ThrowIfDisposed();
        return m_stream.Seek(offset, origin);
    }

    /// <summary>Sets the length of the source stream</summary>
    /// <param name="value">The desired length of the current stream in bytes</param>
    public override void SetLength(long value)
    {
        ThrowIfDisposed();
        m_stream.SetLength(value);
    }

    /// <summary>Writes a sequence of bytes into the source stream and advances the current position within this stream by the number of bytes written</summary>
    /// <param name="buffer">An array of bytes. This method copies count bytes from buffer to the source stream</param>
    /// <param name="offset">The zero-based byte offset in buffer at which to begin copying bytes to the source stream</param>
    /// <param name="count">The number of bytes to be written to the source stream</param>
    public override void Write(byte[] buffer, int offset, int count)
    {
        ThrowIfDisposed();
        m_stream.Write(buffer, offset, count);
    }

    /// <summary>Writes a byte to the source stream and advances the position within the stream by one byte</summary>
    /// <param name="value">The byte to write to the stream</param>
    public override void WriteByte(byte value)
    {
        ThrowIfDisposed();
        m_stream.WriteByte(value);
    }

    /// <summary>Closes the source stream and releases associated resources.</summary>
    public override void Close()
    {
        // The source is closed before base.Close, because base.Close calls Dispose(true), which
        // clears the field.
        m_stream?.Close();
        base.Close();
    }

    /// <summary>See <see cref="Dispose(bool)"/></summary>
    protected override void Dispose(bool disposing)
    {
        // Only the reference is dropped here; closing the source is left to Close, which runs
        // first when the wrapper is closed or disposed normally.
        if (disposing)
        {
            m_stream = null;
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// Every operation except the Can* properties and Close goes through this check.
    /// </summary>
    private void ThrowIfDisposed()
    {
        if (m_stream == null)
        {
            throw new ObjectDisposedException(this.GetType().Name);
        }
    }

    #endregion
}
