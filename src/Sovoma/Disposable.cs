using System;

namespace Sovoma;

/// <summary>
/// Base for classes that own resources: Dispose() calls Dispose(true) once.
/// </summary>
public abstract class Disposable : IDisposable
{
    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    protected virtual void Dispose(bool disposing)
    {
    }

    /// <summary>
    /// Disposes the object if there is one and clears the reference.
    /// </summary>
    protected static void Dispose<T>(ref T obj) where T : class, IDisposable
    {
        obj?.Dispose();
        obj = null;
    }
}
