/*
 * Contract for a disposable list that reorders its items by a normalized scroll position.
 */
using System;

public abstract class AFastScrollViewList : IDisposable
{
    public abstract void Dispose();
    public abstract void ReorderItemsByPos(float normPos);
}
