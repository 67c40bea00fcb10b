/* Stand-in for the native PS2KatamariSimulation library: keeps what the game and the host give it and hands it back. */
#include <string.h>

#define MAXPROP 4000
#define MAXQUEUE 256
#define VALID(i) ((i) >= 0 && (i) < MAXPROP)

typedef void (*PropCollectedFn)(int monoControlIndex);
typedef void (*PlayAnimationFn)(int playerNo, int animationID, float speed, int repeat);

static PropCollectedFn propCollected;
static PlayAnimationFn playAnimation;
static int propCount, catchCountB, freeze;
static float roll[9], hitOffset[MAXPROP], matrices[MAXPROP * 16];
static unsigned char status[MAXPROP * 3];
static char names[MAXPROP][64];
static int collectQueue[MAXQUEUE], collectCount, animCount;
static struct { int player, anim, repeat; float speed; } animQueue[MAXQUEUE];

/* Called by SimulationNativeMethods.Initialise: the two ways back into the game. */
void SetCallbacks(PropCollectedFn collected, PlayAnimationFn play)
{
    propCollected = collected;
    playAnimation = play;
}

void Init(int arg0, float overrideSize, int mission)
{
    propCount = catchCountB = freeze = collectCount = animCount = 0;
    memset(status, 0, sizeof status);
    memset(matrices, 0, sizeof matrices);
    memset(hitOffset, 0, sizeof hitOffset);
    for (int i = 0; i < MAXPROP; i++)
        strcpy(names[i], "DUMMY");
    memset(roll, 0, sizeof roll);
    roll[0] = roll[4] = roll[8] = 1.0f;
}

void SetGravity(float x, float y, float z) { }
void SetDrawCollisionMesh(int draw) { }

void SetGameTime(int lapseTimeMs, int remain, int freezeFlag, int changeEff)
{
    freeze = freezeFlag;
}

/* Applies what the host queued since the last tick, unless the game is frozen. */
void Tick(float delta)
{
    if (freeze)
        return;
    for (int i = 0; i < collectCount; i++)
    {
        status[collectQueue[i] * 3] |= 0x01;
        catchCountB++;
        if (propCollected)
            propCollected(collectQueue[i]);
    }
    for (int i = 0; i < animCount; i++)
        if (playAnimation)
            playAnimation(animQueue[i].player, animQueue[i].anim, animQueue[i].speed, animQueue[i].repeat);
    collectCount = animCount = 0;
}

int GetKatamariCatchCountB(void) { return catchCountB; }

int GetPropMatrices(float *buffer)
{
    memcpy(buffer, matrices, sizeof(float) * 16 * propCount);
    return propCount;
}

int GetPropAttached(unsigned char *buffer)
{
    memcpy(buffer, status, 3 * propCount);
    return propCount;
}

void SetShootingMode(int player, int arg1, int arg2) { }

void SetPropStopFlag(int monoControlIndex, int stop)
{
    if (!VALID(monoControlIndex))
        return;
    if (stop)
        status[monoControlIndex * 3] |= 0x08;
    else
        status[monoControlIndex * 3] &= ~0x08;
}

/* The 3x3 map roll in row order: m00 m01 m02, m10 m11 m12, m20 m21 m22. */
void GetMapRollMatrix(float *m00, float *m01, float *m02, float *m10, float *m11, float *m12, float *m20, float *m21, float *m22)
{
    *m00 = roll[0]; *m01 = roll[1]; *m02 = roll[2];
    *m10 = roll[3]; *m11 = roll[4]; *m12 = roll[5];
    *m20 = roll[6]; *m21 = roll[7]; *m22 = roll[8];
}

float MonoGetHitOffsetGround(int placementIndex) { return VALID(placementIndex) ? hitOffset[placementIndex] : 0.0f; }
const char *MonoGetPlacementMonoDataName(int placementIndex) { return VALID(placementIndex) ? names[placementIndex] : "DUMMY"; }

/* Host hooks. */
void Stub_SetPropCount(int count) { propCount = count < 0 ? 0 : count > MAXPROP ? MAXPROP : count; }

void Stub_SetPropStatus(int idx, int flags, int anim, int vis)
{
    if (!VALID(idx))
        return;
    status[idx * 3] = (unsigned char)flags;
    status[idx * 3 + 1] = (unsigned char)anim;
    status[idx * 3 + 2] = (unsigned char)vis;
}

void Stub_SetPropMatrix(int idx, const float *m)
{
    if (VALID(idx))
        memcpy(&matrices[idx * 16], m, sizeof(float) * 16);
}

void Stub_CollectProp(int idx)
{
    if (VALID(idx) && collectCount < MAXQUEUE)
        collectQueue[collectCount++] = idx;
}

void Stub_RequestAnimation(int player, int anim, float speed, int repeat)
{
    if (animCount >= MAXQUEUE)
        return;
    animQueue[animCount].player = player;
    animQueue[animCount].anim = anim;
    animQueue[animCount].speed = speed;
    animQueue[animCount].repeat = repeat;
    animCount++;
}

void Stub_SetPlacementName(int idx, const char *name)
{
    if (VALID(idx) && name)
    {
        strncpy(names[idx], name, sizeof names[idx] - 1);
        names[idx][sizeof names[idx] - 1] = 0;
    }
}

void Stub_SetHitOffsetGround(int idx, float offset)
{
    if (VALID(idx))
        hitOffset[idx] = offset;
}

void Stub_SetMapRollMatrix(const float *m) { memcpy(roll, m, sizeof roll); }
