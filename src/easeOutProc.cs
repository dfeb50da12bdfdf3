using System.Collections;

// A coroutine run when the level-up menu eases out.
public delegate IEnumerator easeOutProc();
